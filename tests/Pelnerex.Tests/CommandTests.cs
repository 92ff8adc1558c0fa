/*
 * Tests the command layer. SerendipityCommandParser fills a SerendipityCommand from text and
 * returns a ParseResult. A command built by hand writes its own CommandString and AttributeString.
 * A handler registered for a name decides that command's result. The last test reads parameter
 * definitions into the shared SerendipityCommandParameters.Instance.
 */
using System.IO;
using System.Text;
using Dratavia.BRABEVIO.Commands;
using Dratavia.BRABEVIO.Xml;
using Xunit;

namespace Dratavia.BRABEVIO.Pelnerex.Tests
{
    public class CommandTests
    {
        /// <summary>
        /// Round trip: the trailing "\r" given to Parse ends the line, and CommandString must give
        /// back the rest unchanged, including escaped quotes and backslashes inside quoted names
        /// and the value -3.5.
        /// </summary>
        [Theory]
        [InlineData("set matrix_gain \"Mic \\\"A\\\"\" \"Out\\\\1\" -3.5")]
        [InlineData("set fader max \"Mic 1\" 10")]
        [InlineData("tog clink_mute 1")]
        public void ParsedCommandGivesItsTextBack(string text)
        {
            SerendipityCommand command = new SerendipityCommand();
            Assert.Equal(ParseResult.Success, new SerendipityCommandParser().Parse(text + "\r", null, command));
            Assert.Equal(text, command.CommandString);
        }

        [Fact]
        public void BuiltCommandNamesItsChannelsIndicesAndValue()
        {
            SerendipityCommand command = new SerendipityCommand();
            command.Action = SerendipityCommandAction.Set;
            command.CommandName = "dev_ntp_server";
            command.Limit = SerendipityCommandLimit.Max;
            command.Indices.Add(1);
            command.Tokens.Add(new SerendipityCommandToken("pool.ntp.org", SerendipityCommandArgumentType.UserString));
            // Text order is action, name, limit, indices, then tokens, with the UserString token
            // quoted; AttributeString joins name, limit and index with underscores and leaves the
            // token out.
            Assert.Equal("set dev_ntp_server max 1 \"pool.ntp.org\"", command.CommandString);
            Assert.Equal("dev_ntp_server_max_1", command.AttributeString);
        }

        /// <summary>
        /// Blank text and an unclosed quote fail on format, an unknown name is not recognized, and
        /// a mute with no value or a get with an extra value is an ArgumentMismatch.
        /// </summary>
        [Theory]
        [InlineData(" ", ParseResult.CommandFormatIncorrect)]
        [InlineData("set name \"Mic 1", ParseResult.CommandFormatIncorrect)]
        [InlineData("set no_such_parameter 1", ParseResult.CommandNotRecognized)]
        [InlineData("set mute \"Mic 1\"", ParseResult.ArgumentMismatch)]
        [InlineData("get matrix_mute \"Mic 1\" \"Out 1\" 1", ParseResult.ArgumentMismatch)]
        public void ParserRejectsWhatDoesNotFit(string text, ParseResult expected)
        {
            Assert.Equal(expected, new SerendipityCommandParser().Parse(text, null, new SerendipityCommand()));
        }

        [Fact]
        public void HandlerDecidesTheResultOfItsCommand()
        {
            SerendipityCommandParser parser = new SerendipityCommandParser();
            object seen = null;
            // The handler returns ArgumentMismatch when it gets two tokens, so the result below
            // comes from the handler; it also records the user argument it was given.
            parser.AddHandler("authenticate", new SerendipityCommandHandler((c, t, u) => { seen = u; return c.Tokens.Count == 2 ? ParseResult.ArgumentMismatch : ParseResult.Success; }, SerendipityCommandArgumentType.UserString));
            Assert.Equal(ParseResult.ArgumentMismatch, parser.Parse("authenticate \"u\" \"p\"", "arg", new SerendipityCommand()));
            Assert.Equal("arg", seen);
        }

        [Fact]
        public void DefinitionsAreReadAndASelfClosingParameterKeepsTheNextOne()
        {
            SerendipityCommandParameters parameters = SerendipityCommandParameters.Instance;
            // After the self-closing t_a element, t_b must still be read with its sys_limits
            // maximum of 4, while t_a gets no SystemLimits.
            Assert.Equal(SerendipityCommandChannelType.Matrix, parameters.GetParameter("matrix_triune_type").ChannelType);
            string xml = "<parameters><group><parameter name=\"t_a\" value_type=\"bool\"/>"
                + "<parameter name=\"t_b\" chan_type=\"virt_chan\" value_type=\"int\"><sys_limits min=\"1\" max=\"4\"/></parameter></group></parameters>";
            parameters.ReadFromXml(new XmlStreamReader(new MemoryStream(Encoding.UTF8.GetBytes(xml))), null);
            Assert.Null(parameters.GetParameter("t_a").SystemLimits);
            Assert.Equal(4, parameters.GetParameter("t_b").SystemLimits.Maximum);
        }
    }
}
