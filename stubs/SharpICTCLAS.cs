// Stand-in for SharpICTCLAS.Utility: compares two words by their GB2312 bytes.
using System.Text;

namespace SharpICTCLAS
{
    public static class Utility
    {
        static Encoding _gb2312;

        public static int CCStringCompare(string str1, string str2)
        {
            if (_gb2312 == null)
            {
                Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
                _gb2312 = Encoding.GetEncoding("gb2312");
            }
            byte[] a = _gb2312.GetBytes(str1);
            byte[] b = _gb2312.GetBytes(str2);
            for (int i = 0; i < a.Length && i < b.Length; i++)
            {
                if (a[i] != b[i]) return a[i] - b[i];
            }
            return a.Length - b.Length;
        }
    }
}
