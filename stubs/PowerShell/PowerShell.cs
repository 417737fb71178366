// Stand-in for the Lync Server management shell: Windows PowerShell's hosting API
// (System.Management.Automation) with the Lync Server 2013 module loaded. It holds only the
// types and members that ChatRoomService calls, and runs the persistent chat cmdlets that it
// calls over rooms and add-ins kept for the life of the process.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Management.Automation.Runspaces;

namespace System.Management.Automation
{
    public class PSObject
    {
        private readonly object baseObject;

        public PSObject(object obj)
        {
            baseObject = obj;
        }

        public override string ToString()
        {
            return baseObject.ToString();
        }
    }

    public class AuthorizationManager
    {
        public AuthorizationManager(string shellId)
        {
        }
    }

    /// <summary>
    /// The rooms and add-ins of the persistent chat pools, and the cmdlets that work on them.
    /// </summary>
    internal static class LyncShell
    {
        private class AddIn
        {
            public string Identity;
            public string Url;

            public override string ToString()
            {
                return "{Identity=" + Identity + "; Url=" + Url + "}";
            }
        }

        private class ChatRoom
        {
            public string Identity;
            public string Category;
            public string AddIn;
            public string Managers = "";
            public string Members = "";

            public override string ToString()
            {
                return "{Identity=" + Identity + "; Category=" + Category + "; AddIn=" + AddIn
                    + "; Managers=" + Managers + "; Members=" + Members + "}";
            }
        }

        private static readonly Dictionary<string, AddIn> addIns = new Dictionary<string, AddIn>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, ChatRoom> rooms = new Dictionary<string, ChatRoom>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Runs one command; a failure comes back as the error's text, with no output.
        /// </summary>
        public static IEnumerable<object> Run(string name, IDictionary<string, object> parameters, out string error)
        {
            error = null;
            Func<string, string> value = (key) => parameters.ContainsKey(key) ? Convert.ToString(parameters[key]) : null;
            lock (rooms)
            {
                switch (name.ToLowerInvariant())
                {
                    case "new-cspersistentchataddin":
                        AddIn addIn = new AddIn { Identity = value("PersistentChatPoolFqdn") + "\\" + value("Name"), Url = value("Url") };
                        if (addIns.ContainsKey(addIn.Identity))
                        {
                            error = "An add-in with identity \"" + addIn.Identity + "\" already exists.";
                            return new object[0];
                        }
                        addIns.Add(addIn.Identity, addIn);
                        return new object[] { addIn };
                    case "new-cspersistentchatroom":
                        ChatRoom room = new ChatRoom { Identity = value("PersistentChatPoolFqdn") + "\\" + value("Name"), Category = value("Category"), AddIn = value("AddIn") };
                        if (rooms.ContainsKey(room.Identity))
                        {
                            error = "A room with identity \"" + room.Identity + "\" already exists.";
                        }
                        else if (room.AddIn != null && !addIns.ContainsKey(value("PersistentChatPoolFqdn") + "\\" + room.AddIn))
                        {
                            error = "Cannot find the add-in \"" + room.AddIn + "\".";
                        }
                        else
                        {
                            rooms.Add(room.Identity, room);
                            return new object[] { room };
                        }
                        return new object[0];
                    case "set-cspersistentchatroom":
                        if (!rooms.TryGetValue(value("Identity") ?? "", out room))
                        {
                            error = "Cannot find the room \"" + value("Identity") + "\".";
                            return new object[0];
                        }
                        room.Managers = value("Managers") ?? room.Managers;
                        room.Members = value("Members") ?? room.Members;
                        return new object[] { room };
                    case "get-cspersistentchatroom":
                        return rooms.Values.ToList();
                    case "remove-cspersistentchatroom":
                        if (!rooms.Remove(value("Identity") ?? ""))
                        {
                            error = "Cannot find the room \"" + value("Identity") + "\".";
                        }
                        return new object[0];
                    case "remove-cspersistentchataddin":
                        if (!addIns.Remove(value("Identity") ?? ""))
                        {
                            error = "Cannot find the add-in \"" + value("Identity") + "\".";
                        }
                        return new object[0];
                    default:
                        error = "The term '" + name + "' is not recognized as the name of a cmdlet.";
                        return new object[0];
                }
            }
        }

        /// <summary>
        /// Splits a one-command script line into its command name and parameters: -Name value,
        /// -Name:value or a switch -Name, with single-quoted values in which '' is one quote.
        /// </summary>
        public static Command Parse(string script)
        {
            List<KeyValuePair<string, bool>> tokens = new List<KeyValuePair<string, bool>>();
            int i = 0;
            while (i < script.Length)
            {
                if (char.IsWhiteSpace(script[i]))
                {
                    i++;
                    continue;
                }
                StringBuilder token = new StringBuilder();
                bool quoted = script[i] == '\'';
                if (quoted)
                {
                    for (i++; i < script.Length; i++)
                    {
                        if (script[i] == '\'' && (i + 1 == script.Length || script[i + 1] != '\''))
                        {
                            break;
                        }
                        if (script[i] == '\'')
                        {
                            i++;
                        }
                        token.Append(script[i]);
                    }
                    i++;
                }
                else
                {
                    for (; i < script.Length && !char.IsWhiteSpace(script[i]); i++)
                    {
                        token.Append(script[i]);
                    }
                }
                tokens.Add(new KeyValuePair<string, bool>(token.ToString(), quoted));
            }

            Command command = new Command(tokens.Count > 0 ? tokens[0].Key : "");
            CommandParameterCollection parameters = command.Parameters;
            for (int t = 1; t < tokens.Count; t++)
            {
                string word = tokens[t].Key;
                int colon = word.IndexOf(':');
                if (colon > 0)
                {
                    parameters[word.Substring(1, colon - 1)] = word.Substring(colon + 1);
                }
                else if (t + 1 < tokens.Count && (tokens[t + 1].Value || !tokens[t + 1].Key.StartsWith("-")))
                {
                    parameters[word.Substring(1)] = tokens[++t].Key;
                }
                else
                {
                    parameters[word.Substring(1)] = true;
                }
            }
            return command;
        }
    }
}

namespace System.Management.Automation.Language
{
    public static class CodeGeneration
    {
        /// <summary>
        /// Doubles only the ASCII apostrophe, while PowerShell also doubles the typographic single
        /// quotes that it accepts as quote characters.
        /// </summary>
        public static string EscapeSingleQuotedStringContent(string value)
        {
            return value.Replace("'", "''");
        }
    }
}

namespace System.Management.Automation.Runspaces
{
    public class InitialSessionState
    {
        public AuthorizationManager AuthorizationManager { get; set; }

        public static InitialSessionState CreateDefault()
        {
            return new InitialSessionState();
        }

        /// <summary>
        /// Does nothing in this stub; in PowerShell, the named modules are imported when a runspace
        /// built from this state opens.
        /// </summary>
        public void ImportPSModule(string[] name)
        {
        }
    }

    public static class RunspaceFactory
    {
        /// <summary>
        /// The session state is ignored here, while PowerShell builds the runspace from it.
        /// </summary>
        public static Runspace CreateRunspace(InitialSessionState initialSessionState)
        {
            return new Runspace();
        }
    }

    public class Runspace
    {
        internal Runspace()
        {
        }

        public void Open()
        {
        }

        public void Close()
        {
        }

        public Pipeline CreatePipeline()
        {
            return new Pipeline();
        }
    }

    public class Command
    {
        public Command(string command)
        {
            CommandText = command;
            Parameters = new CommandParameterCollection();
        }

        internal string CommandText { get; private set; }

        public CommandParameterCollection Parameters { get; private set; }
    }

    public class CommandParameterCollection : Dictionary<string, object>
    {
        public CommandParameterCollection()
            : base(StringComparer.OrdinalIgnoreCase)
        {
        }
    }

    public class CommandCollection : List<Command>
    {
        public void AddScript(string scriptContents, bool useLocalScope)
        {
            // Reads the text as one command line with its own parser and ignores useLocalScope,
            // while PowerShell keeps the text as a script; a line here with several statements,
            // double-quoted strings or variables is not read as PowerShell would read it.
            Add(LyncShell.Parse(scriptContents));
        }
    }

    public class PipelineReader<T>
    {
        private readonly Queue<T> items = new Queue<T>();

        internal void Write(T item)
        {
            items.Enqueue(item);
        }

        public T Read()
        {
            return items.Dequeue();
        }
    }

    public class Pipeline
    {
        internal Pipeline()
        {
            Commands = new CommandCollection();
            Error = new PipelineReader<object>();
        }

        public CommandCollection Commands { get; private set; }

        public PipelineReader<object> Error { get; private set; }

        public bool HadErrors { get; private set; }

        public Collection<PSObject> Invoke()
        {
            Collection<PSObject> output = new Collection<PSObject>();
            foreach (Command command in Commands)
            {
                string error;
                // Each command runs alone with no input, unlike PowerShell, which pipes the output
                // of one command into the next.
                foreach (object item in LyncShell.Run(command.CommandText, command.Parameters, out error))
                {
                    output.Add(new PSObject(item));
                }
                if (error != null)
                {
                    HadErrors = true;
                    Error.Write(new PSObject(command.CommandText + " : " + error));
                }
            }
            return output;
        }
    }
}
