/*
 * Holds one shared script environment and one variable context so game code and the debug console
 * can run script text, compile script files, and set or read script variables. Eval and SetValue
 * rebuild the environment when it is null, while Execute and BuildFile use it as it stands. Reset
 * replaces only the environment and keeps the current variables; ClearValue does the opposite,
 * replacing the context and dropping every variable.
 */
using System.Collections.Generic;
using CSLE;


namespace SKY
{
    class CSharpScript
    {
        public static CLS_Environment env;
        public static CLS_Content content;

        /// <summary>
        /// The static constructor runs before any member is first used, so env and content both
        /// exist from the start.
        /// </summary>
        static CSharpScript()
        {
            env = new CLS_Environment(new CLScriptLogger());
            env.logger.Log("C#LightEvil Inited.Ver=" + env.version);
            content = env.CreateContent();
        }

        public static void RegeditGMConsoleFunc(GMConsole con)
        {
            GMCommand.CommandEventHandler _gm = delegate(string[] param)
            {
                // All console parameters are joined back with commas into one script string.
                // a script with no value (an assignment, say) prints null
                con.Add((Execute(StringTool.Merge(param,",", 0, -1)) ?? "null").ToString(), 1);
            };
            con.AddFunc("计算表达式", _gm, new string[1] { "eval" });

            _gm = delegate(string[] param)
            {
                ClearValue();
            };
            con.AddFunc("清空表达式临时变量", _gm, new string[1] { "eval_clear" });


            _gm = delegate(string[] param)
            {
                // Parameters are joined with commas as in the eval command, so the lookup name is
                // the whole argument text.
                object o = content.Get(StringTool.Merge(param, ",", 0, -1));
                con.Add(o == null ? "null" : o.ToString(), 1);
            };
            con.AddFunc("获得表达式指定的临时变量,参数:变量名称", _gm, new string[1] { "eval_get" });

            _gm = delegate(string[] param)
            {
                if (content == null) return;
                foreach (KeyValuePair<string, CLS_Content.Value> v in content.values)
                    con.Add(v.Key + "=" + v.Value, 1);
            };
            con.AddFunc("输出表达式的所有临时变量", _gm, new string[1] { "eval_list" });
        }

        public static void Init()
        {
            if ( env == null )
            {
                env = new CLS_Environment(new CLScriptLogger());
                env.logger.Log("C#LightEvil Inited.Ver=" + env.version);
            }
        }
        public static void Reset()
        {
            env = null;
            Init();
        }

        public static void BuildProject(string path)
        {
            // Every .cs file under path, subfolders included, is read whole and compiled in the
            // order the directory listing returns.
            foreach (string file in System.IO.Directory.GetFiles(path, "*.cs", System.IO.SearchOption.AllDirectories))
                BuildFile(file, System.IO.File.ReadAllText(file));
        }
        public static object Eval(string script)
        {
            if ( env == null )
            {
                Init();
            }
            IList<CSLE.Token> tl = env.ParserToken(script);
            // This differs from Execute only in the true flag passed here and in rebuilding the
            // environment first.
            ICLS_Expression expr = env.Expr_CompilerToken(tl, true);
            CLS_Content.Value v = env.Expr_Execute(expr, content);
            // A missing result value becomes null, which the console command prints as "null".
            if (v == null) return null;
            return v.value;
        }
        public static object Execute(string script)
        {
            IList<CSLE.Token> tl = env.ParserToken(script);
            ICLS_Expression expr = env.Expr_CompilerToken(tl, false);
            CLS_Content.Value v = env.Expr_Execute(expr, content);
            if (v == null) return null;
            return v.value;
        }

        public static void BuildFile(string filename, string code)
        {
            IList<CSLE.Token> tl = env.ParserToken(code);
            env.File_CompileToken(filename, tl, false);
        }
        public static void SetValue(string name, object v)
        {
            if ( env == null )
            {
                Init();
            }
            // content is made here if there is none yet; ClearValue itself starts a fresh content
            // with no earlier variables.
            if ( content == null)
            {
                content = env.CreateContent();
            }
            // The script type is taken from the runtime type of v, so passing null throws a
            // NullReferenceException before anything is defined.
            content.DefineAndSet(name, (CSLE.CLType)v.GetType(), v);
        }
        public static void ClearValue()
        {
            content = env.CreateContent();
        }




    }

    /// <summary>
    /// Every method has an empty body, so log, warning and error messages from the environment go
    /// nowhere.
    /// </summary>
    class CLScriptLogger : CSLE.ICLS_Logger
    {
        #region ICLS_Logger Members

        public void Log(string str)
        {
        }

        public void Log_Error(string str)
        {
        }

        public void Log_Warn(string str)
        {
        }

        #endregion

    }


}
