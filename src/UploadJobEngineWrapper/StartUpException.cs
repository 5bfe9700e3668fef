/*
 * Exception raised when the upload job engine fails to initialize, wrapping the underlying cause.
 * The three constructors mirror the standard Exception ones.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace UploadJobEngineWrapper
{
   [Serializable]
   [ExcludeFromCodeCoverage]
   public class StartUpException : Exception
   {
      public StartUpException()
      {
      }

      public StartUpException(string message) : base(message)
      {
      }

      public StartUpException(string message, Exception innerException) : base(message, innerException)
      {
      }
   }
}
