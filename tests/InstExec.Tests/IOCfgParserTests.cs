/*
 * Parses small I/O configuration texts and checks the task header fields and each signal's name,
 * packed map value and description.
 */
using System.Text;
using Main.Data;
using Xunit;

namespace InstExec.Tests
{
    public class IOCfgParserTests
    {
        [Fact]
        public void TaskSignalsAreReadWithTheirMapTypeAndDescription()
        {
            var text = "TASK Main (image:=\"Task_Main\", class:=2)\n" +
                       "  Door <= %I0.3; // BOOL | front door\n" +
                       "  Lamp => %Q1.7; // BOOL\n" +
                       "END_TASK\n";
            var cfg = IOCfgParser.CreateParser(Encoding.ASCII.GetBytes(text)).Parse();

            var task = Assert.Single(cfg.Tasks);
            Assert.Equal("Main", task.Name);
            Assert.Equal("Task_Main", task.Image);
            Assert.Equal(2, task.Class);
            Assert.Equal(2, task.IoSignals.Count);
            Assert.Equal("Door", task.IoSignals[0].Name);
            // %I0.3 gives 0x00000003 and %Q1.7 gives 0x00100007, and the text after "// BOOL |"
            // becomes the description.
            Assert.Equal(0x00000003u, task.IoSignals[0].IOMap);
            Assert.Equal("front door", task.IoSignals[0].Desc);
            Assert.Equal(0x00100007u, task.IoSignals[1].IOMap);

            // An indented task, a signal without a direction mark, a lowercase map letter
            text = "  TASK Aux (image:=\"Task_Aux\", class:=1)\n    Horn %q1.2; // BOOL\n  END_TASK\n";
            var horn = Assert.Single(Assert.Single(IOCfgParser.CreateParser(Encoding.ASCII.GetBytes(text)).Parse().Tasks).IoSignals);
            Assert.Equal("Horn", horn.Name);
            // The lowercase %q1.2, written with no <= or => before it, packs to 0x00100002, just
            // as %Q1.2 would.
            Assert.Equal(0x00100002u, horn.IOMap);
        }
    }
}
