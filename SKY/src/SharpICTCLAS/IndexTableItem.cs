/*
 * Holds dictionary entries for word segmentation: word items with part of speech and frequency,
 * and per-word index entries that sort their items and binary search them by word, or by word and
 * part of speech. WordInfo keeps parallel lists of one word's parts of speech and their
 * frequencies.
 */
using System;
using SharpICTCLAS;
using System.Collections.Generic;

namespace SharpICTCLAS
{
    public class WordResult
    {
        public string sWord;
        public int nPOS;
        public double dValue;
    }

    public class WordItem
    {
        public int nWordLen;    //词长度
        public string sWord;
        public int nPOS;
        public int nFrequency;  //在文本中出现的次数
    }    

    /// <summary>
    /// Orders by word with Utility.CCStringCompare, then by part of speech.
    /// </summary>
    public class WordItemComparer : System.Collections.Generic.Comparer<WordItem>
    {
        public override int Compare(WordItem x, WordItem y)
        {
            int k = Utility.CCStringCompare(x.sWord, y.sWord);
            if (k != 0)
                return k;
            return x.nPOS.CompareTo(y.nPOS);
        }
    }

    /// <summary>
    /// Compares words only; its order agrees with WordItemComparer's first key, so it can search a
    /// list that was sorted by that comparer.
    /// </summary>
    public class WordItemWordComparer : System.Collections.Generic.Comparer<WordItem>
    {
        public override int Compare(WordItem x, WordItem y)
        {
            return Utility.CCStringCompare(x.sWord, y.sWord);
        }
    }

    public class IndexTableItem
    {
        public List<WordItem> WordItems = new List<WordItem>();

        public int nCount           //该词有几个词性
        {
            get { return WordItems.Count; }
        }

        public void Sort()
        {
            WordItems.Sort(new WordItemComparer());
        }

        /// <summary>
        /// Sort must be called first, because BinarySearch needs the order it sets. With nPOS -1
        /// any item with the word can match. A miss returns a negative number.
        /// </summary>
        public int Find(string sWord, int nPOS = -1)
        {
            WordItem aWord = new WordItem();
            aWord.sWord = sWord;
            aWord.nPOS = nPOS;
            if (nPOS == -1)
                return WordItems.BinarySearch(aWord, new WordItemWordComparer());
            else
                return WordItems.BinarySearch(aWord, new WordItemComparer());
        }
    }

    ///<summary>
    ///Word information used in Word segmentation.
    ///</summary>
    public class WordInfo
    {
        public string sWord;        //词语
        public int Count;           //存在着一词多性的可能。                  

        //二者配对对应
        public List<int> POSs = new List<int>();        //词语词性数组
        /// <summary>
        /// Each index pairs with the same index in POSs.
        /// </summary>
        public List<int> Frequencies = new List<int>(); //词语词频数组
    }
}
