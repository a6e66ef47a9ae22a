/*
 * Runs Program.Main on a script given as standard input and checks the text it prints. Run
 * redirects Console input and output to strings and restores both in finally, so a throwing Main
 * leaves later tests on the real streams. The tests feed key, wait, drag and show commands, plus
 * one unknown command that makes Main list its commands.
 */
using System;
using System.IO;
using Xunit;

/// <summary>The example program, driven through standard input as its README shows.</summary>
public class ExampleTests : PlayTest
{
    private static string Run(string input)
    {
        var (stdin, stdout) = (Console.In, Console.Out);
        var output = new StringWriter();
        Console.SetIn(new StringReader(input));
        Console.SetOut(output);
        try { Program.Main(); }
        finally
        {
            Console.SetIn(stdin);
            Console.SetOut(stdout);
        }
        return output.ToString();
    }

    [Fact]
    public void PlayOpensTheStageAndShowPrintsWhatIsDrawn()
    {
        // Return picks the focused home option, the wait lets the Stage load, the drag takes a
        // musician from the waiting point to (−4, −1), show prints the scene and the unknown word
        // makes Main print its commands.
        var output = Run("key Return\nwait 1.5\ndrag 0 -5 -4 -1\nshow\nnonsense\n");
        Assert.Contains("text Title: First concert", output);
        Assert.Contains("sprite Sprite at (-4.00, -1.00, -4.00): Vera angry, order 40", output);
        // The spot under the musician is drawn at alpha 0.75 and an empty one at 0.25.
        Assert.Contains("sprite Spot -4 -2 at (-4.00, -2.00, 0.00): spot, order 0 RGBA(1.00, 1.00, 1.00, 0.75)", output);
        Assert.Contains("sprite Spot 0 -2 at (0.00, -2.00, 0.00): spot, order 0 RGBA(1.00, 1.00, 1.00, 0.25)", output);
        Assert.Contains("music event:/Concert: ", output);
        Assert.Contains("commands: wait", output);
    }

    [Fact]
    public void QuitEndsTheRun()
    {
        // DownArrow moves the focus to Quit and Return quits, so Main stops before the show
        // command and prints nothing.
        var output = Run("key DownArrow\nkey Return\nshow\n");
        Assert.Empty(output);
    }
}
