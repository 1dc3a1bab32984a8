/*
 * Feeds fixed strings to three groups of CommExpressionChecker predicates and checks each yes or
 * no: e-mail shape, a name ending in an underscore and a number, and a dotted IPv4 address and its
 * single parts.
 */
using RenvoLix.Model;
using Xunit;

namespace RenvoLix.Tests
{
    // The recipients dialog's e-mail check and the capture's incrementing file name.
    public class CommExpressionCheckerTests
    {
        /// <summary>
        /// xUnit makes a new instance of the class for each test, so every test gets its own
        /// checker.
        /// </summary>
        private readonly CommExpressionChecker checker = new CommExpressionChecker();

        [Fact]
        public void EmailFormat()
        {
            Assert.True(checker.isEmailFormat("jane.doe@example.com"));
            Assert.True(checker.isEmailFormat("x@[10.0.0.1]"));
            Assert.False(checker.isEmailFormat("jane.doe@example"));
            Assert.False(checker.isEmailFormat("jane doe@example.com"));
        }

        [Fact]
        public void IncrementFileName()
        {
            Assert.True(checker.isIncrementFileName("Capture_12"));
            // An extension after the number makes the name fail, as does a name with no underscore
            // and number.
            Assert.False(checker.isIncrementFileName("Capture_12.avi"));
            Assert.False(checker.isIncrementFileName("Capture"));
        }

        [Fact]
        public void IPAddressShape()
        {
            Assert.True(checker.IsValidIPAddress("127.0.0.1"));
            Assert.False(checker.IsValidIPAddress("127.0.0"));
            Assert.False(checker.IsValidIPAddressComposite("a"));
            Assert.True(checker.IsValidIPAddressComposite("12"));
        }
    }
}
