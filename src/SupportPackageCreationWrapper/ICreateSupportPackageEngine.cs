using SupportPackagesShared.DataTypes;

namespace SupportPackageCreationWrapper;

using System.Collections.Generic;
using System.Threading.Tasks;
using SupportToolSystemWrapper.Interfaces;

/// <summary>
/// Runs the external tool and returns every zip part it produced for the target name.
/// </summary>
public interface ICreateSupportPackageEngine
{
    /// <summary>
    /// Calls the support diagnostics package creator to create a package file
    /// </summary>
    /// <param name="supportPackageId">Support package id as cli parameter "--package"</param>
    /// <param name="splitSize">If >0 the support package will be split with this size.</param>
    /// <param name="timeout">If set, the command line will use this timeout. If null, the value from Settings.json will be used.
    /// The value for timeout has to be bigger than 0 seconds.</param>
    /// <param name="targetFileName">If set, the support package will be stored with this name. If null, the target
    /// path will be configured automatically.</param>
    /// <returns>A list of <see cref="SupportPackageFile"></see> objects.</returns>
    Task<List<SupportPackageFile>> CreateSupportPackage(string supportPackageId, string vehicleFilter,
        IReadOnlyCollection<IFileInfo> additionalFiles, int? splitSize, int? timeout, string targetFileName);
}
