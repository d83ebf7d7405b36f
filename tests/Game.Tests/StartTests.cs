using Xunit;

public class StartTests
{
    [Fact]
    public void StartEndsOnQuit()
    {
        var input = new System.IO.StringReader("quit\n");
        System.Console.SetIn(input);
        Program.Main(new string[0]);
    }
}
