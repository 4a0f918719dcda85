using Xunit;

namespace RandomFileWatch.Tests;

public class StartAndPickTests
{
    [Fact]
    public void RandomButtonPicksAFileOfTheFolderAndShowsItsLabels()
    {
        AppHarness.Run(app =>
        {
            app.AddImage("one.jpg");
            app.AddImage("two.png");
            app.Start();

            app.PickInFolder(app.Media);

            Assert.Contains(app.Label("LabelCurrent").Text, new[] { "one.jpg", "two.png" });
            Assert.Equal("File: 1/1", app.Label("LabelPosition").Text);
            Assert.Equal("Total Files: 2", app.Label("LabelTotal").Text);
        });
    }
}
