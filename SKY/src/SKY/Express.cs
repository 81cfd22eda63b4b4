/*
 * Parses a formula once into a chain of closures that take the level, so Calc can re-run it
 * cheaply and each run rolls rand anew. ReadAdd, ReadMul and ReadOne form a recursive descent in
 * that precedence order, moving _pos through the text and skipping whitespace through Next.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using SKY;

namespace SKY
{
    /// <summary>
    /// 公式: 数字, + - * /, 括号, rand(a,b), level(等级)
    /// rand两端为整数时取整数[a,b], 否则取小数[a,b]
    /// </summary>
    public class Express
    {
        Func<int, double> _calc;
        string _text;
        int _pos;

        internal Express(string text)
        {
            _text = text;
            _calc = ReadAdd();
            Skip();
            // Text left over after a full sum, as in "1 2", is rejected; an empty formula fails
            // earlier, in ReadOne.
            if (_pos < _text.Length) throw new FormatException("公式错误:" + _text);
        }

        internal double Calc(int level) { return _calc(level); }

        public static double CalcExpress(Express express)
        {
            return express == null ? 0 : express.Calc(0);
        }

        void Skip()
        {
            while (_pos < _text.Length && char.IsWhiteSpace(_text[_pos])) _pos++;
        }

        bool Next(char c)
        {
            Skip();
            if (_pos >= _text.Length || _text[_pos] != c) return false;
            _pos++;
            return true;
        }

        Func<int, double> ReadAdd()
        {
            Func<int, double> ret = ReadMul();
            for (;;) {
                // Copying ret into a fresh a on each pass is needed, because a lambda that
                // captured ret itself would call itself forever. The loop also makes the operators
                // left-associative: "8-2-1" gives (8-2)-1 = 5.
                Func<int, double> a = ret, b;
                if (Next('+')) { b = ReadMul(); ret = l => a(l) + b(l); }
                else if (Next('-')) { b = ReadMul(); ret = l => a(l) - b(l); }
                else return ret;
            }
        }

        Func<int, double> ReadMul()
        {
            Func<int, double> ret = ReadOne();
            for (;;) {
                Func<int, double> a = ret, b;
                if (Next('*')) { b = ReadOne(); ret = l => a(l) * b(l); }
                else if (Next('/')) { b = ReadOne(); ret = l => a(l) / b(l); }
                else return ret;
            }
        }

        Func<int, double> ReadOne()
        {
            // Unary minus binds tighter than * and /: "-3*2" is (-3)*2.
            if (Next('-')) {
                Func<int, double> a = ReadOne();
                return l => -a(l);
            }
            if (Next('(')) {
                Func<int, double> a = ReadAdd();
                if (!Next(')')) throw new FormatException("公式错误:" + _text);
                return a;
            }
            int start = _pos;
            while (_pos < _text.Length && (char.IsLetterOrDigit(_text[_pos]) || _text[_pos] == '.')) _pos++;
            string word = _text.Substring(start, _pos - start);
            double num;
            // Numbers parse with the invariant culture, so the dot is the decimal point whatever
            // the device locale.
            if (double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out num)) return l => num;
            if (word == "level") return l => l;
            if (word == "rand" && Next('(')) {
                Func<int, double> a = ReadAdd();
                if (!Next(',')) throw new FormatException("公式错误:" + _text);
                Func<int, double> b = ReadAdd();
                if (!Next(')')) throw new FormatException("公式错误:" + _text);
                return l => Rand(a(l), b(l));
            }
            throw new FormatException("公式错误:" + _text);
        }

        static double Rand(double a, double b)
        {
            // Whole bounds give an inclusive integer: rand(1,3) calls Maths.Rand(1, 4) and yields
            // 1, 2 or 3. Any other bounds give a float from the float overload.
            if (a == Math.Floor(a) && b == Math.Floor(b)) return Maths.Rand((int)a, (int)b + 1);
            return Maths.Rand((float)a, (float)b);
        }
    }
}
