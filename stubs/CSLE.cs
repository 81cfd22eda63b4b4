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
using Microsoft.CodeAnalysis.Text;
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

        // 编译过的脚本文件: 它的 using, 其余代码和它开始的行
        class File
        {
            public string name, usings, body;
            public int line;
        }

#if DEBUG
        // 游戏(SKY.csproj)在 Debug 编译里定义 SKY_DEBUG, 替身和它以同一配置编译: 脚本也定义它
        private const string DEFINES = "#define SKY_DEBUG\n#line 1\n";
#else
        private const string DEFINES = "";
#endif
        private ScriptOptions _options;
        private static readonly CSharpParseOptions _script = new CSharpParseOptions(kind: SourceCodeKind.Script);
        // 一起编译得过的文件, 内容执行脚本前先把没执行过的文件一起执行进状态, 文件间可以互相使用
        private List<File> _files = new List<File>();
        // 用到的类还没编译的文件, 等以后的文件
        private List<File> _waiting = new List<File>();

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

        // 和编译过的文件一起编译, 有错时抛出第一条错误, 文件不留下; 只有用到的类可以在以后编译的文件里
        public void File_CompileToken(string filename, IList<Token> listToken, bool embDebugToken)
        {
            string code = string.Concat(listToken.Select(t => t.text));
            SyntaxTree tree = SyntaxFactory.ParseSyntaxTree(code, _script, filename);
            Diagnostic error = tree.GetDiagnostics().FirstOrDefault(d => d.Severity == DiagnosticSeverity.Error);
            if (error != null)
                throw new Exception(error.ToString());
            SyntaxList<UsingDirectiveSyntax> usings = ((CompilationUnitSyntax)tree.GetRoot()).Usings;
            int end = usings.Count == 0 ? 0 : usings.FullSpan.End;
            File file = new File { name = filename, usings = code.Substring(0, end), body = code.Substring(end), line = tree.GetLineSpan(new TextSpan(end, 0)).StartLinePosition.Line + 1 };

            // 有错的文件等着, 直到其余的一起编译得过
            List<File> ready = new List<File>(_waiting) { file };
            for (List<Diagnostic> errors = _Errors(ready); errors.Count > 0; errors = _Errors(ready))
            {
                error = errors.FirstOrDefault(d => !ready.Exists(f => _In(d, f)) || _In(d, file) && !_LaterClass(d));
                if (error != null)
                    throw new Exception(error.ToString());
                ready.RemoveAll(f => errors.Exists(d => _In(d, f)));
            }
            _waiting.Add(file);
            _waiting.RemoveAll(ready.Contains);
            _files.AddRange(ready);
            logger.Log("build " + filename);
        }

        // 编译过的文件和 files 一起编译的错误
        private List<Diagnostic> _Errors(List<File> files)
        {
            return CSharpScript.Create(DEFINES + _Source(_files.Concat(files)), _options).GetCompilation().GetDiagnostics()
                .Where(d => d.Severity == DiagnosticSeverity.Error).ToList();
        }

        private static bool _In(Diagnostic d, File f)
        {
            return d.Location.GetMappedLineSpan().Path == f.name;
        }

        // 名字用作类(在类型处, 或 X.Y 的 X)时, 可以是以后的文件里的类
        private static bool _LaterClass(Diagnostic d)
        {
            SyntaxNode node = d.Location.SourceTree.GetRoot().FindNode(d.Location.SourceSpan);
            return d.Id == "CS0246" || d.Id == "CS0103" && node.Parent is MemberAccessExpressionSyntax m && m.Expression == node;
        }

        // 文件合成一段, using 在前; #line 让错误指向文件里的行
        private static string _Source(IEnumerable<File> files)
        {
            return string.Concat(files.Select(f => "\n#line 1 \"" + f.name + "\"\n" + f.usings))
                + string.Concat(files.Select(f => "\n#line " + f.line + " \"" + f.name + "\"\n" + f.body));
        }

        internal void Run(CLS_Content content, string code)
        {
            if (content.files < _files.Count)
            {
                _Continue(content, _Source(_files.Skip(content.files)));
                content.files = _files.Count;
            }
            _Continue(content, code);
        }

        private void _Continue(CLS_Content content, string code)
        {
            code = DEFINES + code;
            content.state = content.state == null ?
                CSharpScript.RunAsync(code, _options).GetAwaiter().GetResult() :
                content.state.ContinueWithAsync(code, _options).GetAwaiter().GetResult();
        }
    }
}
