/*
 * Sorts a table's word entries by word in GB2312 order, then by part of speech. It finds an
 * entry's index by word, optionally with its part of speech, and returns a negative value when
 * there is no match.
 */
using SharpICTCLAS;
using Xunit;

public class IndexTableItemTests
{
    static WordItem Word(string word, int pos) => new WordItem { sWord = word, nPOS = pos };

    [Fact]
    public void SortThenFindByWordAndPos()
    {
        var table = new IndexTableItem();
        // GB2312 order: 啊 (B0A1) < 阿 (B0A2) < 中 (D6D0); unicode order would put 中 first
        table.WordItems.AddRange(new[] { Word("中", 2), Word("阿", 1), Word("中", 1), Word("啊", 3) });
        table.Sort();
        Assert.Equal(new[] { "啊", "阿", "中", "中" }, table.WordItems.ConvertAll(w => w.sWord));
        Assert.Equal(new[] { 1, 2 }, new[] { table.WordItems[2].nPOS, table.WordItems[3].nPOS });

        Assert.Equal(1, table.Find("阿"));
        Assert.Equal(3, table.Find("中", 2));
        // Without a part of speech, either of the two 中 entries may be found.
        Assert.True(table.Find("中") >= 2);
        Assert.True(table.Find("好") < 0);
        Assert.True(table.Find("阿", 5) < 0);
    }
}
