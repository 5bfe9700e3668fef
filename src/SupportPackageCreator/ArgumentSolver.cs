/*
 * Turns a command-line array into an Arguments dictionary and keeps the space-joined raw text.
 * Each argument is trimmed and loses its leading dashes, then its leading slashes. "--timeout=5m"
 * becomes timeout → "5m", and a bare "--verbose" becomes verbose → "true".
 */
using System;
using System.Linq;

namespace SupportPackageCreator
{
    public class ArgumentSolver
    {
        private Arguments? _arguments;

        public Arguments? Arguments { get { return _arguments; } }

        private string _rawArguments = "";
        public string RawArguments { get { return _rawArguments; } }

        public Arguments Solve(string[] args)
        {
            this._rawArguments = String.Join(" ", args);
            // Each Solve call starts a fresh dictionary that replaces any earlier result.
            _arguments = new Arguments();

            for (int argIndex = 0; argIndex < args.Length; argIndex++)
            {
                string rawArg = args[argIndex];

                string arg = rawArg.Trim().TrimStart('-').TrimStart('/');

                string argName, val;

                if(arg.Contains('=' ))
                {
                    // Split at the first '=' only, so a value containing '=' is kept whole.
                    string[] parts = arg.Split(new[] { '=' }, 2);
                    argName = parts[0];
                    val = parts[1];
                    val = val.TrimStart('"').TrimEnd('"');
                }
                else
                {
                    argName = arg;
                    val = "true";
                }

                // Dictionary.Add throws ArgumentException on a repeated name, so "--fin=A --fin=B"
                // fails here.
                _arguments.Add(argName, val);
            }

            return _arguments;
        }
    }
}
