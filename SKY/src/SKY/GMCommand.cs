/*
 * Keeps a registry of console commands. SetCmdType opens a named group, and each later AddFunc
 * call attaches a command to that group. Every command can be reached by its own keys and by a
 * generated key made from the group key and its position in the group. ParseCmd splits an input
 * line at the first space, treats the rest as comma-separated arguments, and runs the matching
 * handler. All output goes through LogEvent, so LogEvent must be assigned before ShowHelp,
 * ParseCmd or the built-in commands run.
 */
using System;
using System.Collections.Generic;

namespace SKY
{
    public class GMCommand
    {
        /// <summary>
        /// Receives every line of output. It is invoked without a null check, so if it is
        /// unassigned, help, search and not-found messages throw instead of printing.
        /// </summary>
        public System.Action<string> LogEvent;
        public delegate void CommandEventHandler(string[] param);

        /// <summary>
        /// A command group holds a display name, an optional key used as the prefix of generated
        /// keys, and its commands in registration order.
        /// </summary>
        protected class CmdType
        {
            private string _name;
            private string _key;
            private List<GMCommand.Command> _commands = new List<GMCommand.Command>();

            internal CmdType(string p_name, string p_key)
            {
                _name = p_name;
                _key = p_key;
            }

            public string key
            {
                get { return _key; }
            }
            public string name
            {
                get { return _name; }
            }
            public List<GMCommand.Command> commands
            {
                get { return _commands; }
            }

            public override string ToString()
            {
                if (string.IsNullOrEmpty(_key)) return _name;
                else return _name + " 前缀:[" + _key + "]";
            }
        }

        /// <summary>
        /// The group that new commands join. It stays null until SetCmdType has been called.
        /// </summary>
        GMCommand.CmdType _lastType;
        private List<GMCommand.CmdType> _type = new List<GMCommand.CmdType>();
        /// <summary>
        /// Maps every user key and every generated key to its command. Lookups use the default
        /// string comparer, so they are exact and case-sensitive.
        /// </summary>
        protected Dictionary<string, GMCommand.Command> _funcs = new Dictionary<string, GMCommand.Command>();
        public void AddFunc(string detail, GMCommand.CommandEventHandler func, params string[] keys)
        {
            try
            {
                // The Command constructor appends itself to the group's list before any key goes
                // into the dictionary. If SetCmdType has not run, _lastType is null, the exception
                // is logged, and nothing is registered.
                Command command = new Command(detail, func, _lastType, keys);

                for (int i = 0; i < keys.Length; i++)
                {
                    // A duplicate key makes Add throw. Keys added before it stay registered, while
                    // later keys and the type key are skipped and the error is logged, yet the command
                    // still appears in help and find results.
                    _funcs.Add(keys[i], command);
                }

                _funcs.Add(command.typeKey, command);
            }
            catch (Exception e)
            {
                Util.Log(e, "GM命令注册失败: " + detail);
            }
        }
        /// <summary>
        /// Reusing an earlier group's name or key creates a separate group. Its generated keys
        /// start again at 0, so they can clash with the earlier group's keys in the dictionary.
        /// </summary>
        public void SetCmdType(string name, string key)
        {
            _lastType = new CmdType(name, key);
            _type.Add(_lastType);
        }


        /// <summary>
        /// Walks the groups and their commands from the last registered to the first. Each group's
        /// commands are printed before that group's header line, and the total count comes at the
        /// end.
        /// </summary>
        public void ShowHelp()
        {
            int count = 0;
            for (int i = _type.Count - 1; i >= 0; i--)
            {
                CmdType cmdType = _type[i];
                for (int j = cmdType.commands.Count - 1; j >= 0; j--)
                {
                    LogEvent("\t" + cmdType.commands[j].Help());
                    count++;
                }
                LogEvent(cmdType.ToString());
            }
            LogEvent("指令数量:" + count);
        }
        /// <summary>
        /// For "find abc,d", the space is at index 4, so the key is "find" and the arguments are
        /// "abc" and "d". Arguments are not trimmed, so "f a, b" passes "a" and " b".
        /// </summary>
        public void ParseCmd(string input)
        {
            string key;
            string[] param;

            int index = input.IndexOf(' ');
            if (index < 0)
            {
                key = input;
                param = new string[0];
            }
            else
            {
                key = input.Substring(0, index);
                index++;
                // This is the number of characters after the space. For "find " it is 0, which
                // gives an empty argument array.
                int start = input.Length - index;
                if (start <= 0) param = new string[0];
                else param = input.Substring(index, start).Split(',');
            }

            // Trimming happens only after the split. Input that starts with a space therefore
            // yields an empty key and the not-found message.
            key = key.Trim();
            
            Command cmd;
            if (_funcs.TryGetValue(key, out cmd))
            {
                cmd.Exec(param);
            }
            else
            {
                LogEvent("指令未找到:" + input + " 请使用find查找指令");
            }
        }

        protected class Command
        {
            private string _detail;
            private string _keys;
            private string _typeKey;
            private GMCommand.CommandEventHandler _func;
            public Command(string detail, GMCommand.CommandEventHandler func, GMCommand.CmdType type, params string[] cmd_keys)
            {
                _detail = detail;
                _func = func;
                // The generated key is the group key plus the count of commands already in the
                // group. The first command in group "b" gets "b0" and the second gets "b1". With
                // keys "find" and "f", the display string becomes "b0|find|f".
                _typeKey = _keys = type.key + type.commands.Count;
                var enumerator = cmd_keys.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    _keys += "|" + enumerator.Current;
                }
                type.commands.Add(this);
            }
            public void Exec(string[] param)
            {
                _func(param);
            }
            public string Help()
            {
                return string.Format("{0} {1}", _keys, _detail);
            }
            /// <summary>
            /// This is a plain substring test on the detail text and the joined key string.
            /// Searching for "b" matches every command in group "b" through its generated key.
            /// </summary>
            public bool IsFind(string find_text)
            {
                if (_detail.IndexOf(find_text) >= 0 || _keys.IndexOf(find_text) >= 0)
                {
                    return true;
                }
                else return false;
            }

            public string typeKey
            {
                get { return _typeKey; }
            }
        }

        public void RegeditFunc()
        {
            SetCmdType("基础", "b");

            CommandEventHandler cmdEvent = (string[] param) =>
            {
                // The arguments are combined by StringTool.ToString. An empty result falls back to
                // the full help listing.
                string s = StringTool.ToString(param);
                if (s.Length == 0)
                {
                    ShowHelp();
                    return;
                }

                int count = 0;
                for (int i = _type.Count - 1; i >= 0; i--)
                {
                    CmdType type = _type[i];
                    for (int j = type.commands.Count - 1; j >= 0; j--)
                    {
                        Command cmd = type.commands[j];
                        if (cmd != null && cmd.IsFind(s))
                        {
                            LogEvent("\t" + cmd.Help());
                            count++;
                        }
                    }
                }
                LogEvent("共找到" + count + "条");
                return;
            };
            AddFunc("查找控制台指令(无参时显示所有指令),参数:要查找的字符串", cmdEvent, "find", "f");

            cmdEvent = (string[] param) =>
            {
                string s = StringTool.ToString(param);
                if (s.Length == 0)
                {
                    ShowHelp();
                    return;
                }

                int count = 0;
                for (int i = _type.Count - 1; i >= 0; i--)
                {
                    CmdType type = _type[i];
                    // Matching is exact on either the group name or the group key, and every
                    // matching group is listed.
                    if (type.name == s || type.key == s)
                    {
                        for (int j = type.commands.Count - 1; j >= 0; j--)
                        {
                            Command cmd = type.commands[j];
                            if (cmd != null)
                            {
                                LogEvent("\t" + cmd.Help());
                                count++;
                            }
                        }
                    }
                }
                LogEvent("共找到" + count + "条");
                return;
            };
            AddFunc("列出指定类型指令(无参时显示所有指令),参数:类型", cmdEvent, "find_type", "ft");

            cmdEvent = (string[] param) =>
            {
                ShowHelp();
                return;
            };
            // "?" prints the same listing as find with no argument.
            AddFunc("显示所有指令,无参", cmdEvent, "?");
        }
    }
}
