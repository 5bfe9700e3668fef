#!/bin/sh
# Launcher for the SupportPackageCreator CLI: a .NET Framework exe cannot be executed
# directly here, so SupportPackageCreationWrapper starts this script, which runs the built
# CLI with mono in the CLI's own folder and hands back its exit code.
cd "$(dirname "$0")/../../src/SupportPackageCreator/bin/${CONFIGURATION:-Debug}/net48" || exit 7
exec mono SupportPackageCreator.exe "$@"
