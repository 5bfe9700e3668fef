/*
 * Loads the backend server list from an XML config and probes each URL concurrently over FTP or
 * HTTP(S), keeping a status per URL and an overall status. The constructor reads paths from the
 * assembly's .config file, picks a language-specific server list, validates it against a schema
 * and deserializes it. RunDiagnosis then starts one task per URL and waits for all of them. Every
 * in-flight WebRequest sits in a locked set so a later run can abort it, and a run superseded by a
 * newer call does not store its results.
 */
using System;
using System.Xml.Serialization;
using SupportTool.Helper.Services.Xml;
using System.Reflection;
using System.IO;
using SupportTool.Helper.Services;
using Common.Logging;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net;
using System.Net.Http;

namespace BackendserverAvailabilityDiagnosis
{
    public class BackendserverCheckHelper
    {
        /// <summary>
        /// Shared by all instances and created lazily on first use through ConfigSettings.
        /// </summary>
        private static XmlConfigReader _configSettings;
        private readonly string _configPath;
        private static readonly ILog Logger = LogManager.GetLogger(typeof(BackendserverCheckHelper));
        private readonly ProxySettingsReaderService _proxySettingsReaderService;
        private readonly string _schemaPath;
        /// <summary>
        /// Start time of the latest RunDiagnosis call; each task compares its own run's start time
        /// against it before storing a result.
        /// </summary>
        private DateTime _timestampOfRecentCheck;

        private readonly object _locker = new object();
        /// <summary>
        /// Requests currently in flight, guarded by _locker; entries are added before sending and
        /// removed afterwards, or all at once when a later run aborts them.
        /// </summary>
        private readonly HashSet<WebRequest> _webRequests = new HashSet<WebRequest>();

        public BackendserverCheckHelper()
        {
            _proxySettingsReaderService = new ProxySettingsReaderService();
            // Process-wide setting for connections made through ServicePointManager, not limited
            // to this class's requests.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            OverallStatus = BackendServerStatus.Available;
            BackendServerGroups = new BackendServerGroup[0];

            try
            {
                // When a key is missing, the rest of this block is skipped and the paths after it
                // stay unset. Without the server list path the load below finds no file and the
                // list stays empty.
                _schemaPath = ConfigSettings.GetValueFromKey("BackendServersValidatingSchema").ToString();
                Logger.Debug("BackendServersValidatingSchema: " + _schemaPath);

                _configPath = GetLocalizedBackendServerConfigFilePath();
                Logger.Debug("BackendServersConfigPath: " + _configPath);

                OverallStatusFilePath = ConfigSettings.GetValueFromKey("BackendservercheckOverallResultPath").ToString();
            }
            catch (Exception e)
            {
                Logger.Error(e.Message);
            }

            // Only the four exception kinds listed below are caught; any other exception from
            // loading, such as an InvalidOperationException from XmlSerializer, leaves the
            // constructor.
            try
            {
                LoadBackendServers();
            }
            catch (PathTooLongException e)
            {
                Logger.Error("Failed creating new BackendServers Config file, because the filepath is too long. Cause: " + e.Message);
                Logger.Debug("StackTrace: ", e);
            }
            catch (Exception e) when (e is ArgumentException || e is System.Security.SecurityException || e is NotSupportedException)
            {
                Logger.Error("Failed loading BackendServer config data. Cause: " + e.Message);
                Logger.Debug("StackTrace: ", e);
            }
        }

        public BackendServerGroup[] BackendServerGroups { get; private set; }

        /// <summary>
        /// Written concurrently by the check tasks, which only ever set it to NotAvailable;
        /// RunDiagnosis resets it to Available first.
        /// </summary>
        public BackendServerStatus OverallStatus { get; set; }

        /// <summary>
        /// Stays null when the config lookup in the constructor failed before reaching this key.
        /// </summary>
        public string OverallStatusFilePath { get; private set; }

        private static XmlConfigReader ConfigSettings
        {
            get
            {
                if (_configSettings == null)
                {
                    // The config file sits next to the assembly containing
                    // BackendserverAvailability, named after it with ".config" appended, so X.dll
                    // reads X.dll.config.
                    _configSettings = new XmlConfigReader(Assembly.GetAssembly(typeof(BackendserverAvailability)).Location + ".config");
                }
                return _configSettings;
            }
        }

        public BackendServerGroup[] RunDiagnosis()
        {
            var timestampOfThisCheck = DateTime.Now;
            // Recorded before any task starts so that tasks of an earlier, overlapping call see a
            // newer value and skip writing their results.
            _timestampOfRecentCheck = timestampOfThisCheck;
            // Each run starts Available, so an earlier run's NotAvailable does not stay.
            OverallStatus = BackendServerStatus.Available;

            // Requests still running from an earlier call are aborted, so those checks end early
            // instead of overlapping with this run.
            AbortPreviousRequests();

            var tasksForEachUrl = new List<Task>();
            foreach (var serverGroup in BackendServerGroups)
            {
                // Reset per group before its tasks are queued, so no status from an earlier run
                // remains while the new checks are pending.
                foreach (BackendServerUrl url in serverGroup.BackendServerUrls)
                {
                    url.ServerStatus = BackendServerStatus.Unknown;
                }

                foreach (BackendServerUrl url in serverGroup.BackendServerUrls)
                {
                    var checkUrl = Task.Run(() =>
                    {
                        url.ServerStatus = BackendServerStatus.Checking;
                        BackendServerStatus actRes = CheckServerAvailability(url.ActualUrl, url.Port);

                        // True only when a newer RunDiagnosis call started meanwhile; the result
                        // is then dropped and the URL's status is left to that newer run.
                        if (timestampOfThisCheck.CompareTo(_timestampOfRecentCheck) != 0)
                        {
                            return;
                        }

                        url.ServerStatus = actRes;
                        Logger.Info($"Got status for address {url.ActualUrl}: {actRes.ToString()}");
                        if (actRes.Equals(BackendServerStatus.NotAvailable))
                        {
                            // A single unreachable URL makes the whole run NotAvailable, and no
                            // task sets it back.
                            OverallStatus = BackendServerStatus.NotAvailable;
                        }
                    });
                    tasksForEachUrl.Add(checkUrl);
                }
            }

            // Blocks the caller until every check ends; an exception thrown inside a task, for
            // example a UriFormatException from a malformed URL, surfaces here as an
            // AggregateException.
            Task.WaitAll(tasksForEachUrl.ToArray());

            // Returns the same array that was loaded, with ServerStatus updated in place on each
            // URL object.
            return BackendServerGroups;
        }

        private void AbortPreviousRequests()
        {
            // Aborting makes pending GetResponse calls on other threads fail with a WebException;
            // clearing the set makes their later RemoveRequest return false.
            lock (_locker)
            {
                foreach (WebRequest request in _webRequests)
                {
                    request?.Abort();
                }
                _webRequests.Clear();
            }
        }

        private void AddRequest(WebRequest request)
        {
            lock (_locker)
            {
                _webRequests.Add(request);
            }
        }

        private BackendServerStatus CheckFtpServerAvailability(Uri uri)
        {
            WebRequest request = WebRequest.Create(uri);

            // The proxy is chosen per target address from the service's current settings.
            request.Proxy = _proxySettingsReaderService.GetCurrentWebProxy(request.RequestUri.AbsoluteUri);

            // Registered before sending so AbortPreviousRequests can cancel it while GetResponse
            // blocks.
            AddRequest(request);

            //Configure and start request
            request.Method = "NLST";

            WebResponse response = null;
            BackendServerStatus status;

            try
            {
                Logger.Debug("BackendServer Availability Check for '" + uri.AbsoluteUri + "' started...");
                response = request.GetResponse();
                status = BackendServerStatus.Available;
            }
            catch (WebException ex)
            {
                // An unauthorized answer still shows that the server responded, so it counts as
                // Available.
                var is401Error = CheckWebExceptionOnUnauthorized(ex);
                Logger.Debug("Error testing BackendServer Availability of '" + uri.AbsoluteUri + "'.", ex);
                if (is401Error)
                {
                    Logger.Debug("Will return Available due to 401 error handling.");
                    status = BackendServerStatus.Available;
                }
                else
                {
                    status = BackendServerStatus.NotAvailable;
                }
            }
            finally
            {
                response?.Close();
            }

            // The return value is not used here, so the FTP status computed above is returned even
            // when a newer run has already removed the request.
            RemoveRequest(request);

            return status;
        }

        private BackendServerStatus CheckHttpServerAvailability(Uri uri)
        {
            WebRequest request = WebRequest.Create(uri);

            request.Proxy = _proxySettingsReaderService.GetCurrentWebProxy(request.RequestUri.AbsoluteUri);

            AddRequest(request);

            //Configure and start request
            if (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
            {
                request.Method = HttpMethod.Head.Method;
            }

            HttpWebResponse response = null;
            // Starts as NotAvailable and turns Available only at the end, when a response with
            // headers was seen.
            BackendServerStatus status = BackendServerStatus.NotAvailable;

            try
            {
                Logger.Debug($"BackendServer Availability Check for '{uri.AbsoluteUri}' started...");

                // GetResponse() returns a WebResponse so we have to cast it to an HttpWebResponse to get the status code.
                var httpWebResponse = (request.GetResponse() as HttpWebResponse);
                if (httpWebResponse != null)
                {
                    response = httpWebResponse;
                    Logger.Debug(
                        $"The BackendServer Availability Check for '{uri.AbsoluteUri}' resulted with '{httpWebResponse.StatusCode} ({(int) httpWebResponse.StatusCode}) - {httpWebResponse.StatusDescription}'.");
                }
                else
                {
                    Logger.Info($"The BackendServer Availability Check for '{uri.AbsoluteUri}' did not receive a response.");
                }
            }
            catch (WebException webException)
            {
                //ignoring and logging further.
                var exceptionHttpWebResponse = (webException.Response as HttpWebResponse);
                // Error status codes such as 404 or 500 arrive as a WebException that carries the
                // response, and that response still counts as an answer from the server.
                if (exceptionHttpWebResponse != null)
                {
                    response = exceptionHttpWebResponse;
                    Logger.Info(
                        $"The BackendServer Availability Check for '{uri.AbsoluteUri}' resulted with '{exceptionHttpWebResponse.StatusCode} ({(int) exceptionHttpWebResponse.StatusCode}) - {exceptionHttpWebResponse.StatusDescription}'.");
                }
                else
                {
                    Logger.Info($"Error testing BackendServer Availability of '{uri.AbsoluteUri}'. Cause: '{webException.Message}'");
                    //Message maybe something like this:
                    //The server committed a protocol violation. Section=ResponseHeader Detail=Bad file system - Directory '{0}' returned an error
                }

                Logger.Debug("StackTrace:" + Environment.NewLine + webException.StackTrace);
            }
            finally
            {
                response?.Close();
            }

            // It is possible there was another thread raising exceptions for the same request. Therefore, confirm that the request has not been removed yet. 
            // If it has been removed previously, discard the exception stack of that request.
            var requestHasNotBeenManuallyAborted = RemoveRequest(request);
            // Example: a 404 reply with a Server header gives Available, while a timeout gives no
            // response and stays NotAvailable. A request already aborted by a newer run also stays
            // NotAvailable, even if a response came back.
            if (requestHasNotBeenManuallyAborted && response?.Headers != null && response.Headers.Count > 0)
            {
                status = BackendServerStatus.Available;
            }

            return status;
        }

        private BackendServerStatus CheckServerAvailability(string url, int port)
        {
            var uriBuilder = new UriBuilder(url) { Port = port };
            var uri = uriBuilder.Uri;

            // Only the ftp scheme takes the FTP path; every other scheme goes through the HTTP
            // check.
            var actRes = uri.Scheme == Uri.UriSchemeFtp ? CheckFtpServerAvailability(uri) : CheckHttpServerAvailability(uri);

            string logMessage = actRes == BackendServerStatus.Available ? "BackendServer Availability Check: '" + uri.AbsoluteUri + "' is available." : "BackendServer Availability Check: '" + uri.AbsoluteUri + "' is not available.";
            Logger.Info(logMessage);


            return actRes;
        }

        /// <summary>
        /// True only for a protocol error whose response is an HttpWebResponse with status 401;
        /// every other case returns false.
        /// </summary>
        private bool CheckWebExceptionOnUnauthorized(WebException ex)
        {
            if (ex.Status == WebExceptionStatus.ProtocolError)
            {
                var resp = ex.Response as HttpWebResponse;
                if (resp != null)
                {
                    if (resp.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
            return false;
        }

        private string GetLocalizedBackendServerConfigFilePath()
        {
            var path = ConfigSettings.GetValueFromKey("BackendServersConfigPath").ToString();

            // Example: a configured path ending in servers$_lang$.xml with language "DE" becomes
            // servers_de.xml.
            var language = DiagnosisLanguageService.GetLanguageIso();
            language = "_" + language.ToLower(System.Globalization.CultureInfo.InvariantCulture);
            return path.Replace("$_lang$", language);
        }

        private void HandleLoadBackendServersException(Exception ex, string logMessage)
        {
            Logger.Error(logMessage);
            Logger.Debug("StackTrace: ", ex);
            // Leaves an empty server list, so RunDiagnosis checks nothing and the report is empty.
            BackendServerGroups = new BackendServerGroup[0];
        }

        private void LoadBackendServers()
        {
            // File.Exists returns false for a null path, which covers a constructor whose config
            // lookup failed.
            if (!File.Exists(_configPath))
            {
                Logger.Error("BackendServersConfigPath: " + _configPath + " does not exist!");
                return;
            }

            var serializer = new XmlSerializer(typeof(BackendServerGroup[]));

            try
            {
                // Schema validation runs before deserialization; any ValidationException,
                // including one for a missing schema file, stops loading and leaves an empty list.
                XmlValidator.Validate(_configPath, _schemaPath);
                Logger.Debug("File valid.");
            }
            catch (ValidationException e)
            {
                HandleLoadBackendServersException(e, "Failed loading BackendServers Config file. Cause: " + e.Message);
                return;
            }

            // Opened read-only with read sharing, so other readers of the config are not blocked.
            using (FileStream stream = new FileStream(_configPath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                BackendServerGroups = (BackendServerGroup[])serializer.Deserialize(stream);
            }

            Logger.Info("Loaded " + BackendServerGroups.Length + " backend servers.");
        }

        /// <summary>
        /// Returns false when the request is no longer registered, which happens after
        /// AbortPreviousRequests has cleared the set.
        /// </summary>
        private bool RemoveRequest(WebRequest request)
        {
            lock (_locker)
            {
                if (_webRequests.Contains(request))
                {
                    _webRequests.Remove(request);
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
    }
}
