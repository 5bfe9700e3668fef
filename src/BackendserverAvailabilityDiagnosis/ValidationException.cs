/*
 * Exception raised during XML validation that carries an EValidationError kind and puts it in
 * front of the message, as in "[FileNotExists] Cannot validate file ...".
 */
using System;

namespace BackendserverAvailabilityDiagnosis
{
    public class ValidationException : Exception
    {
        public ValidationException(string message, EValidationError errorType) : base(message)
        {
            this.errorType = errorType;
        }

        public ValidationException(string message, Exception inner, EValidationError errorType) : base(message, inner)
        {
            this.errorType = errorType;
        }

        public EValidationError ErrorType => errorType;

        public override string Message => $"[{errorType}] {base.Message}";

        private readonly EValidationError errorType;
    }
}
