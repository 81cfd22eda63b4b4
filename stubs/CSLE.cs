// Stand-in for the CSLE script engine: hands the work to Microsoft.CodeAnalysis.CSharp.Scripting.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Scripting;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using Microsoft.CodeAnalysis.Scripting;
using UnityEngine;

namespace CSLE
{
    public interface ICLS_Logger
    {
        void Log(string str);
    }

    public interface ICLS_Expression
    {
    }

    // 一个词, 带着它前后的空白
    public struct Token
    {
        public string text;
    }

    public class CLType
    {
        public Type type;
        public static implicit operator CLType(Type type) { return new CLType { type = type }; }
    }

    // 脚本的执行状态: 定义的变量和之前脚本的变量一直保留
    public class CLS_Content
    {
        internal CLS_Environment env;
        internal ScriptState<object> state;
        // 已执行到状态里的脚本文件数
        internal int files;

        public CLS_Content.Value Get(string name)
        {
            ScriptVariable v = state == null ? null : state.GetVariable(name);
            return v == null ? null : new Value { value = v.Value };
        }

        public void DefineAndSet(string name, CLType type, object value)
        {
            string typeName = type.type.FullName.Replace('+', '.');
            env.Run(this, string.Format("{0} {1} = default({0});", typeName, name));
            state.GetVariable(name).Value = value;
        }

        // 所有变量(同名的取最后定义的), 按定义次序
        public Dictionary<string, Value> values
        {
            get
            {
                Dictionary<string, Value> all = new Dictionary<string, Value>();
                if (state != null)
                {
                    foreach (ScriptVariable v in state.Variables)
                        all[v.Name] = new Value { value = v.Value };
                }
                return all;
            }
        }

        public class Value
        {
            public object value;
            public override string ToString() { return value == null ? "null" : value.ToString(); }
        }
    }

    public class CLS_Environment
    {
        class Expression : ICLS_Expression
        {
            public string code;
        }

        private ScriptOptions _options;
        private static readonly CSharpParseOptions _script = new CSharpParseOptions(kind: SourceCodeKind.Script);
        // 编译过的脚本文件(它的 using, 其余代码), 内容执行脚本前先把没执行过的文件一起执行进状态, 文件间可以互相使用
        private List<KeyValuePair<string, string>> _files = new List<KeyValuePair<string, string>>();

        public CLS_Environment(ICLS_Logger logger)
        {
            this.logger = logger;
            _options = ScriptOptions.Default
                .WithReferences(AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && a.Location.Length > 0))
                .WithImports("System", "System.Collections.Generic", "UnityEngine");
        }

        public string version { get { return typeof(CSharpScript).Assembly.GetName().Version.ToString(); } }
        public ICLS_Logger logger { get; }

        public CLS_Content CreateContent()
        {
            return new CLS_Content { env = this };
        }

        public IList<Token> ParserToken(string code)
        {
            return SyntaxFactory.ParseTokens(code).Select(t => new Token { text = t.ToFullString() }).ToList();
        }

        public ICLS_Expression Expr_CompilerToken(IList<Token> listToken, bool SimpleExpression)
        {
            return new Expression { code = string.Concat(listToken.Select(t => t.text)) };
        }

        // 没有内容时在一个新状态里执行, 不保留变量
        public CLS_Content.Value Expr_Execute(ICLS_Expression expr, CLS_Content content)
        {
            if (content == null)
                content = CreateContent();
            Run(content, ((Expression)expr).code);
            return new CLS_Content.Value { value = content.state.ReturnValue };
        }

        // 语法错误时抛出第一条错误; 用到的类可以在以后编译的文件里, 其余错误在执行时抛出
        public void File_CompileToken(string filename, IList<Token> listToken, bool embDebugToken)
        {
            string code = string.Concat(listToken.Select(t => t.text));
            SyntaxTree tree = SyntaxFactory.ParseSyntaxTree(code, _script);
            Diagnostic error = tree.GetDiagnostics().FirstOrDefault(d => d.Severity == DiagnosticSeverity.Error);
            if (error != null)
                throw new Exception(filename + error.ToString());
            CompilationUnitSyntax unit = (CompilationUnitSyntax)tree.GetRoot();
            _files.Add(new KeyValuePair<string, string>(unit.Usings.ToFullString(), unit.WithUsings(default(SyntaxList<UsingDirectiveSyntax>)).ToFullString()));
            logger.Log("build " + filename);
        }

        internal void Run(CLS_Content content, string code)
        {
            // 没执行过的文件合成一段, using 在前
            if (content.files < _files.Count)
            {
                List<KeyValuePair<string, string>> files = _files.Skip(content.files).ToList();
                _Continue(content, string.Concat(files.Select(f => f.Key)) + string.Join("\n", files.Select(f => f.Value)));
                content.files = _files.Count;
            }
            _Continue(content, code);
        }

        private void _Continue(CLS_Content content, string code)
        {
            content.state = content.state == null ?
                CSharpScript.RunAsync(code, _options).GetAwaiter().GetResult() :
                content.state.ContinueWithAsync(code, _options).GetAwaiter().GetResult();
        }
    }
}
