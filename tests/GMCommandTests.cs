/*
 * Exercises the GM command parser through its output lines: NewCommand makes a GMCommand whose
 * LogEvent appends each line to a list, so the tests compare exact text. The built-in group,
 * prefix b, holds three commands, and find lists them from b2 down to b0 before the group header
 * and the count. A key already taken keeps its first owner. A last test covers Util.FormatToText.
 */
using System.Collections.Generic;
using SKY;
using Xunit;

public class GMCommandTests
{
    static (GMCommand, List<string>) NewCommand()
    {
        var log = new List<string>();
        var gm = new GMCommand();
        gm.LogEvent = log.Add;
        gm.RegeditFunc();
        return (gm, log);
    }

    [Fact]
    public void FindListsMatchingCommandsOrAllWithoutText()
    {
        var (gm, log) = NewCommand();
        gm.ParseCmd("find ft");
        Assert.Equal(new[] { "\tb1|find_type|ft 列出指定类型指令(无参时显示所有指令),参数:类型", "共找到1条" }, log);

        log.Clear();
        gm.ParseCmd("find");
        Assert.Equal("\tb2|? 显示所有指令,无参", log[0]);
        Assert.Equal("基础 前缀:[b]", log[3]);
        Assert.Equal("指令数量:3", log[4]);
    }

    [Fact]
    public void FindTypeAndHelpAndUnknownKey()
    {
        var (gm, log) = NewCommand();
        gm.ParseCmd("ft b");
        Assert.Equal(4, log.Count);
        Assert.Equal("共找到3条", log[3]);

        log.Clear();
        gm.ParseCmd("?");
        Assert.Equal("指令数量:3", log[log.Count - 1]);

        log.Clear();
        gm.ParseCmd("nothing 1");
        Assert.Equal(new[] { "指令未找到:nothing 1 请使用find查找指令" }, log);
    }

    [Fact]
    public void SecondAddWithTakenKeyKeepsTheEarlierKeysOnly()
    {
        var (gm, log) = NewCommand();
        var ran = new List<string>();
        // Keys are taken in order until one clashes. "x" is registered, "find" already belongs to
        // b0, so "y" is dropped too, and the id b3 is not a key either.
        gm.AddFunc("second", p => ran.Add("second"), "x", "find", "y");
        gm.ParseCmd("x");
        gm.ParseCmd("find second");
        gm.ParseCmd("y");
        gm.ParseCmd("b3");
        Assert.Equal(new[] { "second" }, ran);
        // the command is still listed by find, though only "x" reaches it
        Assert.Contains("\tb3|x|find|y second", log);
        Assert.Contains("指令未找到:y 请使用find查找指令", log);
        Assert.Contains("指令未找到:b3 请使用find查找指令", log);
    }

    [Fact]
    public void FormatToTextReportsABadFormat()
    {
        Assert.Equal("a 1", Util.FormatToText("a {0}", 1));
        Assert.StartsWith("字符串[a {1}]格式化异常:", Util.FormatToText("a {1}", 1));
        // With null args the format comes back unchanged instead of being reported.
        Assert.Equal("a {1}", Util.FormatToText("a {1}", null));
    }
}
