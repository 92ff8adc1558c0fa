using Xunit;

namespace Dratavia.BRABEVIO.Pelnerex.Tests
{
    public class StartTests
    {
        [Fact]
        public void ProgramHasAnEntryPoint()
        {
            Assert.NotNull(typeof(Program).GetMethod("Main"));
        }
    }
}
