/*
 * Exposes WCF operations that list, create, rebind and remove persistent chat rooms by running
 * cmdlets from a PowerShell module in a fresh runspace per call. Creating a room chains three
 * cmdlets: an add-in named from the room id, the room bound to that add-in, then the room's
 * managers and members. Removal deletes the room and then the add-in whose name it derives the
 * same way. Every cmdlet goes through a RunLyncPowerShell overload that throws once errors
 * persist, and progress lines collect in a per-instance buffer that WriteLog flushes to a daily
 * file.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Management.Automation;
using System.Management.Automation.Language;
using System.Management.Automation.Runspaces;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace ChatRoomService
{
    /// <summary>
    /// Required mode means the service only runs under ASP.NET compatibility hosting, the same
    /// hosting environment that gives WriteLog its log folder.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
    public class ChatRoomService : IChatRoomService
    {
        /// <summary>
        /// Appends each result object's ToString with no separator, so the rooms come back run
        /// together in one string; cmdlet errors are retried and finally thrown by
        /// RunLyncPowerShell.
        /// </summary>
        public string GetChatRooms()
        {
            AppendLog("Start GetChatRooms");
            Collection<PSObject> chatRoomObjects = RunLyncPowerShell("Get-CsPersistentChatRoom", null, 0);
            StringBuilder resultBuilder = new StringBuilder();
            foreach (var chatRoomObject in chatRoomObjects)
            {
                resultBuilder.Append(chatRoomObject.ToString());
            }

            AppendLog("End GetChatRooms");
            WriteLog(logBuilder);
            return resultBuilder.ToString();
        }
        /// <summary>
        /// With pool "poolA" and id "42", the add-in is "AddIn42" and the room identity is
        /// "poolA\42". The add-in must exist before the room names it in its AddIn parameter, and
        /// the members step needs the room, so the three calls cannot be reordered. Always returns
        /// an empty string; failures surface as exceptions.
        /// </summary>
        public string CreatePersistentChatRoom(string adminGroupPath, string memberGroupPath, string spaceUrl, string pool, string category, string id)
        {
            AppendLog("Start CreatePersistentChatRoom");
            AppendLog("adminGroupPath:" + adminGroupPath);
            AppendLog("memberGroupPath:" + memberGroupPath);
            AppendLog("spaceUrl:" + spaceUrl);
            AppendLog("pool:" + pool);
            AppendLog("category:" + category);
            AppendLog("roomId:" + id);
            var addInName = "AddIn" + id;
            var roomId = pool + "\\" + id;
            CreateAddIn(addInName, pool, spaceUrl);
            CreateChatRoom(id, pool, category, addInName);
            SetMemebersOfChatRoom(roomId, adminGroupPath, memberGroupPath);
            WriteLog(logBuilder);
            return string.Empty;

        }

        /// <summary>
        /// Reapplies only the manager and member groups to the room at pool\id; spaceUrl and
        /// category are logged but not used. The buffer is flushed before the Set cmdlet runs, and
        /// that cmdlet's own lines are flushed inside RunLyncPowerShell.
        /// </summary>
        public void ReBindMemebersOfChatRoom(string adminGroupPath, string memberGroupPath, string spaceUrl, string pool, string category, string id)
        {
            AppendLog("Start ReBindMemebersOfChatRoom");
            AppendLog("adminGroupPath:" + adminGroupPath);
            AppendLog("memberGroupPath:" + memberGroupPath);
            AppendLog("spaceUrl:" + spaceUrl);
            AppendLog("pool:" + pool);
            AppendLog("category:" + category);
            AppendLog("roomId:" + id);
            var roomId = pool + "\\" + id;
            WriteLog(logBuilder);
            SetMemebersOfChatRoom(roomId, adminGroupPath, memberGroupPath);
        }


        /// <summary>
        /// 创建SPAddIn
        /// </summary>
        /// <param name="addInName"></param>
        /// <param name="pool"></param>
        /// <param name="spaceUrl"></param>
        /// <returns></returns>
        private PSObject CreateAddIn(string addInName,string pool, string spaceUrl)
        {
            // Takes the first object the cmdlet writes; an empty result makes First throw
            // InvalidOperationException.
            AppendLog("Start CreateAddIn");
            Dictionary<string, string> psParameters = new Dictionary<string, string>();
            psParameters.Add("Name", addInName);
            psParameters.Add("PersistentChatPoolFqdn", pool);
            psParameters.Add("Url", spaceUrl);
            var command = "New-CsPersistentChatAddIn";
            return RunLyncPowerShell(command, psParameters, 0).First();
        }


        /// <summary>
        /// 创建ChatRoom
        /// </summary>
        /// <param name="roomName"></param>
        /// <param name="pool"></param>
        /// <param name="category"></param>
        /// <param name="addIn"></param>
        /// <returns></returns>
        private PSObject CreateChatRoom(string roomName,string pool, string category, string addIn)
        {
            // Name is the bare id, and later steps address this room as pool\Name.
            AppendLog("Start CreateChatRoom");
            Dictionary<string, string> psParameters = new Dictionary<string, string>();
            psParameters.Add("Name", roomName);
            psParameters.Add("PersistentChatPoolFqdn", pool);
            psParameters.Add("Category", category);
            psParameters.Add("AddIn", addIn);

            var command = "New-CsPersistentChatRoom";
            return RunLyncPowerShell(command, psParameters, 0).First();
        }


        /// <summary>
        /// 设置
        /// </summary>
        /// <param name="roomId"></param>
        /// <param name="managers"></param>
        /// <param name="members"></param>
        /// <returns></returns>
        private PSObject SetMemebersOfChatRoom(string roomId, string managers, string members)
        {
            // Null groups are sent as empty strings rather than omitted, so the cmdlet always
            // receives both Managers and Members.
            Dictionary<string, string> psParameters = new Dictionary<string, string>();
            psParameters.Add("Identity", roomId);
            psParameters.Add("Managers", managers ?? "");
            psParameters.Add("Members", members ?? "");
            var command = "Set-CsPersistentChatRoom";
            return RunLyncPowerShell(command, psParameters, 0).First();
        }

        /// <summary>
        /// The room goes through the script overload, which runs once with no retry; its add-in
        /// then goes through the retrying overload.
        /// </summary>
        public void RemovePersistentChatRoom(string roomUrl)
        {
            AppendLog("RemovePersistentChatRoom with roomUrl:" + roomUrl);
            //删除 Lync ChaoRoom
            var command = "Remove-CsPersistentChatRoom -Identity '{0}' -force -Confirm:$False";
            // Single quotes inside roomUrl are escaped so it stays one quoted literal; -force and
            // -Confirm:$False keep the cmdlet from prompting in the non-interactive runspace.
            string script = String.Format(command, CodeGeneration.EscapeSingleQuotedStringContent(roomUrl ?? string.Empty));
            RunLyncPowerShell(script);
            //删除AddIn
            Dictionary<string, string> psParameters = new Dictionary<string, string>();
            var removeAddInCommand = "Remove-CsPersistentChatAddin";
            string[] roomUrlParts = roomUrl.Split("\\".ToCharArray());
            // Rebuilds the add-in name used at creation: "poolA\42" splits into "poolA" and "42"
            // and yields "poolA\AddIn42". Only the first two backslash-separated parts are used.
            var addInId = roomUrlParts[0] + "\\AddIn" + roomUrlParts[1];
            psParameters.Add("Identity", addInId);
            RunLyncPowerShell(removeAddInCommand, psParameters, 0);
            WriteLog(logBuilder);
        }


        /// <summary>
        /// Debug test method
        /// </summary>
        /// <param name="composite"></param>
        /// <returns></returns>
        public CompositeType GetDataUsingDataContract(CompositeType composite)
        {
            if (composite == null)
            {
                throw new ArgumentNullException("composite");
            }
            // With the defaults, BoolValue true and StringValue "Hello ", the same instance comes
            // back carrying "Hello Suffix".
            if (composite.BoolValue)
            {
                composite.StringValue += "Suffix";
            }
            return composite;
        }

        #region private methods

        /// <summary>
        /// Runs a free-form script once, without the retry loop; the second AddScript argument runs
        /// it in a local scope.
        /// </summary>
        private Collection<PSObject> RunLyncPowerShell(string script)
        {
            AppendLog("RunLyncPowerShell with script:" + script);
            // Each call builds its own session state, imports the module and opens a new runspace,
            // so no PowerShell state carries over between calls.
            var initial = InitialSessionState.CreateDefault();
            initial.ImportPSModule(new[] { @"C:\Program Files\Common Files\Microsoft Lync Server 2013\Modules\Lync\Lync.psd1" });
            initial.AuthorizationManager = new AuthorizationManager("Lync.psd1");
            var runspace = RunspaceFactory.CreateRunspace(initial);
            runspace.Open();
            var pipeline = runspace.CreatePipeline();
            pipeline.Commands.AddScript(script, true);
            var result = InvokePipeline(runspace, pipeline);
            string errorMesage = string.Empty;
            if (pipeline.HadErrors)
            {
                // Only the first error record is read; it becomes the exception message after the
                // runspace is closed and the log flushed.
                errorMesage = pipeline.Error.Read().ToString();
                AppendLog("RunLyncPowerShell with errorMessage:" + errorMesage);
            }
            runspace.Close();
            WriteLog(logBuilder);
            if (!string.IsNullOrWhiteSpace(errorMesage))
            {
                throw new Exception(errorMesage);
            }
            return result;

        }

        /// <summary>
        /// run lync powershell command
        /// </summary>
        /// <param name="command">lync command</param>
        /// <param name="parameters">parameters of lync command</param>
        /// <param name="loopCount">retry times</param>
        /// <returns></returns>
        private Collection<PSObject> RunLyncPowerShell(string command, Dictionary<string, string> parameters, int loopCount)
        {
            // Callers start loopCount at 0. Each non-terminating error closes the runspace,
            // flushes the log, waits two seconds and calls again with loopCount one higher.
            // Attempts 0 through 29 retry and attempt 30 throws, so a persistent error costs 31
            // runs and about 60 seconds of sleeping. Terminating errors escape from InvokePipeline
            // and are not retried.
            AppendLog("RunLyncPowerShell with command:" + command);
            //初始化PowerShell工具
            var initial = InitialSessionState.CreateDefault();
            initial.ImportPSModule(new[] { @"C:\Program Files\Common Files\Microsoft Lync Server 2013\Modules\Lync\Lync.psd1" });
            initial.AuthorizationManager = new AuthorizationManager("Lync.psd1");
            var runspace = RunspaceFactory.CreateRunspace(initial);
            runspace.Open();
            var pipeline = runspace.CreatePipeline();
            //拼接参数
            var newCommand = new Command(command);
            // Values are added as strings in dictionary order; a null or empty dictionary runs the
            // cmdlet bare, as GetChatRooms does.
            if (parameters != null && parameters.Count > 0)
            {
                foreach (KeyValuePair<string, string> entry in parameters)
                {
                    newCommand.Parameters.Add(entry.Key, entry.Value);
                    AppendLog("RunLyncPowerShell with command:" + command + "and parameter " + entry.Key + " with value " + entry.Value + ", try count =" + loopCount);
                }

            }
            //执行PowerShell
            pipeline.Commands.Add(newCommand);
            var result = InvokePipeline(runspace, pipeline);
            string errorMesage = string.Empty;
            //如果有错误，记录日志，重试，重试次数最大为30次
            if (pipeline.HadErrors)
            {
                errorMesage = pipeline.Error.Read().ToString();
                AppendLog("RunLyncPowerShell with errorMessage:" + errorMesage);
                if (loopCount < 30)
                {
                    //retry
                    runspace.Close();
                    WriteLog(logBuilder);
                    Thread.Sleep(2000);
                    return RunLyncPowerShell(command, parameters, ++loopCount);
                }
            }
            runspace.Close();
            WriteLog(logBuilder);
            //如果重试次数大于30仍然出错，抛出异常
            if (!string.IsNullOrWhiteSpace(errorMesage))
            {
                throw new Exception(errorMesage);
            }
            return result;
            
        }

        /// <summary>
        /// A terminating error closes the runspace before it reaches the caller.
        /// </summary>
        private static Collection<PSObject> InvokePipeline(Runspace runspace, Pipeline pipeline)
        {
            try
            {
                return pipeline.Invoke();
            }
            catch
            {
                runspace.Close();
                throw;
            }
        }

        /// <summary>
        /// AppendLog fills this buffer and WriteLog empties it, and several steps flush it
        /// mid-operation, so a long operation reaches the file in chunks.
        /// </summary>
        StringBuilder logBuilder = new StringBuilder();
        object logBuilderLock = new object();
        /// <summary>
        /// Static, so flushes from every instance append to the daily file one at a time.
        /// </summary>
        static object lockObject = new object();

        /// <summary>
        /// Copies and then clears the buffer, so each flush appends only the lines added since the
        /// last one. The file name is the local date in year_month_day form plus _Log.txt, in the
        /// application's physical folder, giving one file per day.
        /// </summary>
        public static void WriteLog(StringBuilder logBuilder)
        {
            lock (lockObject)
            {
                string logMessage = logBuilder.ToString();
                logBuilder.Clear();
                string folderPath = HostingEnvironment.ApplicationPhysicalPath;
                string logFilePath = Path.Combine(folderPath, DateTime.Now.ToString("yyyy_MM_dd") + "_Log.txt");
                File.AppendAllText(logFilePath, logMessage);
            }
        }

        /// <summary>
        /// Append log to StringBuilder
        /// </summary>
        /// <param name="logMessage"></param>
        private void AppendLog(string logMessage)
        {
            lock (logBuilderLock)
            {
                // Each entry is the local time as hours:minutes:seconds, a colon, the message and
                // a line break, for example 09:15:02:Start GetChatRooms.
                logBuilder.Append(DateTime.Now.ToString("HH:mm:ss") + ":" + logMessage);
                logBuilder.AppendLine();
            }
        }


        #endregion
    }

    public class Template
    {
        public Template(){}
    }
}
