using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void NewSaveStartsTheTutorialCombat()
        {
            using var run = new GameRun();
            string screen = run.Play("show\nframes 150\nshow");
            Assert.StartsWith("== WndLoading", screen);
            Assert.Contains("== WndCombat", screen);
            Assert.Contains("== WndTeach", screen);
        }
    }
}
