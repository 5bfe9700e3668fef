#!/bin/sh
# Stand-in for the SupportPackageDistributor, another program that uploads the job files that
# UploadJobEngineWrapper writes. It only records that it was started.
echo "$(date '+%Y-%m-%dT%H:%M:%S') started in $(pwd)" >> "${TMPDIR:-/tmp}/SupportPackageDistributor.started"
