// Stand-in for the CSLE script engine: hands the work to Microsoft.CodeAnalysis.CSharp.Scripting.
using System;
using System.Collections;
using System.Collections.Generic;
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

    public struct Token
    {
    }

    public class CLType
    {
        public static implicit operator CLType(Type type) { throw new NotImplementedException(); }
    }

    public class CLS_Content
    {
        public CLS_Content.Value Get(string name) { throw new NotImplementedException(); }
        public void DefineAndSet(string name, CLType type, object value) { throw new NotImplementedException(); }
        public class Value
        {
            public object value;
        }
    }

    public class CLS_Environment
    {
        public CLS_Environment(ICLS_Logger logger) { throw new NotImplementedException(); }
        public string version { get; }
        public ICLS_Logger logger { get; }
        public CLS_Content CreateContent() { throw new NotImplementedException(); }
        public IList<Token> ParserToken(string code) { throw new NotImplementedException(); }
        public ICLS_Expression Expr_CompilerToken(IList<Token> listToken, bool SimpleExpression) { throw new NotImplementedException(); }
        public CLS_Content.Value Expr_Execute(ICLS_Expression expr, CLS_Content content) { throw new NotImplementedException(); }
        public void File_CompileToken(string filename, IList<Token> listToken, bool embDebugToken) { throw new NotImplementedException(); }
    }
}
