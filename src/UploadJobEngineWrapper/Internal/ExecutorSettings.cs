/*
 * Immutable holder for the distributor tool path. A null path is rejected at construction, so
 * later reads never return null.
 */
using System;

namespace UploadJobEngineWrapper.Internal
{
   internal class ExecutorSettings : IExecutorSettings
   {
      public ExecutorSettings(string supportPackageDistributorToolPath)
      {
         SupportPackageDistributorToolPath = supportPackageDistributorToolPath ?? throw new ArgumentNullException(nameof(supportPackageDistributorToolPath));
      }

      public string SupportPackageDistributorToolPath { get; }
   }
}
