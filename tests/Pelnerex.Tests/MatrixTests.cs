/*
 * Tests the routing matrix. It covers crosspoint defaults by signal class, commands sent on
 * changes, renames and removals, group crosspoints, a click in the grid, and saving into projects
 * and full presets. It also tests header layout with blanks and collapsed groups. SendingChain
 * records commands instead of sending them. AddDesign builds a C8 with a table mic in group Mics,
 * stereo program audio, an amplifier output and a recording output.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Dratavia.BRABEVIO.Devices;
using Dratavia.BRABEVIO.DocView;
using SourceGrid3;
using Xunit;

namespace Dratavia.BRABEVIO.Pelnerex.Tests
{
    public class MatrixTests
    {
        /// <summary>
        /// Overrides SendCommand so that each command the chain would send is kept in Sent.
        /// </summary>
        private class SendingChain : DeviceChain
        {
            public List<string> Sent = new List<string>();

            protected override void SendCommand(string command)
            {
                Sent.Add(command);
            }
        }

        private static void AddDesign(ChannelManager mgr)
        {
            mgr.AddDevice(SerendipityDeviceDescription.Find("C8"));
            mgr.RequestAddChannel(new VirtualChannelDefinition("Table Mic", VirtualChannelType.Mono, new[] { PhysicalChannelType.Reserved }, SignalClass.MicrophoneWired,
                SignalInput.TableMicrophone, SignalOutput.None, 0f, 0f, new List<VirtualChannelGroupDefinition> { new VirtualChannelGroupDefinition("Mics", true) }), 1);
            mgr.RequestAddChannel(new VirtualChannelDefinition("Program Audio", VirtualChannelType.Stereo, new[] { PhysicalChannelType.Reserved }, SignalClass.Line,
                SignalInput.Program, SignalOutput.None, 0f, 0f, null), 1);
            mgr.RequestAddChannel(new VirtualChannelDefinition("Amplifier", VirtualChannelType.Mono, new[] { PhysicalChannelType.AnalogOut }, SignalClass.ExternalAmplifier,
                SignalInput.None, SignalOutput.ExternalAmplifier, 0f, 0f, null), 1);
            mgr.RequestAddChannel(new VirtualChannelDefinition("Recording", VirtualChannelType.Mono, new[] { PhysicalChannelType.AnalogOut }, SignalClass.Line,
                SignalInput.None, SignalOutput.Recording, 0f, 0f, null), 1);
        }

        [Fact]
        public void AddedChannelsGetCrosspointsRoutedByTheirSignalClass()
        {
            SendingChain chain = new SendingChain();
            AddDesign(chain.ChannelManager);
            MatrixDataSource matrix = chain.Matrix;
            // Defaults: mic to amplifier is muted, program to amplifier is open, and mic to
            // recording is open and gated for conferencing. The open mic crosspoint is also sent
            // as matrix_mute 0.
            Assert.True(matrix["Table Mic 1", "Amplifier 1"].Mute);
            Assert.False(matrix["Program Audio 1", "Amplifier 1"].Mute);
            MatrixCrosspoint micToRecording = matrix["Table Mic 1", "Recording 1"];
            Assert.Equal(new object[] { false, MatrixCrosspointGating.Gated, MatrixCrosspointGatingType.Conferencing },
                new object[] { micToRecording.Mute, micToRecording.Gate, micToRecording.GateType });
            Assert.Contains("set matrix_mute \"Table Mic 1\" \"Recording 1\" 0", chain.Sent);
            // A group row gets a MatrixGroupCrosspoint. Output to input has no crosspoint, and
            // CreateCrosspoint returns null for an unknown channel.
            Assert.IsType<MatrixGroupCrosspoint>(matrix["Mics", "Recording 1"]);
            Assert.Null(matrix["Amplifier 1", "Table Mic 1"]);
            Assert.Null(MatrixCrosspointFactory.Instance.CreateCrosspoint(chain.ChannelManager, matrix, "Nobody", "Amplifier 1", true));

            // The existing crosspoint sends under the new column name after the rename. Removing
            // the channel removes its crosspoint.
            chain.ChannelManager.RequestRenameChannel("Recording 1", "Rec");
            micToRecording.Mute = true;
            Assert.Equal("set matrix_mute \"Table Mic 1\" \"Rec\" 1", chain.Sent.Last());
            chain.ChannelManager.RequestRemoveChannel("Rec");
            Assert.Null(matrix["Table Mic 1", "Rec"]);
        }

        [Fact]
        public void ClickOnACrosspointTogglesItsMute()
        {
            Program.Start(new string[0]);
            try
            {
                DeviceChain chain = Application.CurrentDeviceChain;
                AddDesign(chain.ChannelManager);
                Control view = (Control)DocViewFactory.Instance.ShowView("MatrixView", chain);
                MatrixGrid grid = Descendants(view).OfType<MatrixGrid>().Single();
                // The cell is found by header index, and the point lies two pixels inside its
                // top-left corner. OnMouseDown is protected, so it is called through reflection.
                Position cell = new Position(chain.Matrix.MatrixRowHeaders.FindIndex(h => h.ChannelName == "Program Audio 1"),
                    chain.Matrix.MatrixColumnHeaders.FindIndex(h => h.ChannelName == "Amplifier 1"));
                Point at = grid.PositionToRectangle(cell).Location + new Size(2, 2);
                typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0) });
                // Program to amplifier starts unmuted, so one click turns its mute on.
                Assert.True(chain.Matrix["Program Audio 1", "Amplifier 1"].Mute);
            }
            finally
            {
                DocViewFactory.Instance.Destroy();
            }
        }

        [Fact]
        public void CrosspointValuesGoIntoProjectsAndFullPresets()
        {
            Program.Start(new string[0]);
            string path = Path.GetTempFileName();
            try
            {
                AddDesign(Application.CurrentDeviceChain.ChannelManager);
                // With its only mic removed, Mics loses its crosspoint to Recording 1.
                Application.CurrentDeviceChain.ChannelManager.RequestRemoveChannelFromGroup("Mics", "Table Mic 1", true);
                Assert.Null(Application.CurrentDeviceChain.Matrix["Mics", "Recording 1"]);
                // The sorted crosspoint names are compared again after save and reopen, so the
                // same set must come back.
                string[] crosspoints = Application.CurrentDeviceChain.Matrix.Crosspoints.Select(c => c.RowName + "/" + c.ColumnName).OrderBy(n => n).ToArray();
                MatrixCrosspoint crosspoint = Application.CurrentDeviceChain.Matrix["Program Audio 1", "Recording 1"];
                crosspoint.AttributeStore.SetValue("matrix_gain", -3f);
                crosspoint.Mute = true;
                // The preset is taken after the gain and mute change, so its commands carry the
                // gain as "-3".
                Application.CurrentDeviceChain.SaveFullPreset("All");
                Assert.Null(AppView.Application.SaveProject(Application.CurrentProject, path));
                Assert.Null(AppView.Application.OpenProject(path));
                DeviceChain chain = Application.CurrentDeviceChain;
                Assert.Equal(crosspoints, chain.Matrix.Crosspoints.Select(c => c.RowName + "/" + c.ColumnName).OrderBy(n => n).ToArray());
                Assert.Equal(new object[] { -3f, true }, new[] { "matrix_gain", "matrix_mute" }.Select(chain.Matrix["Program Audio 1", "Recording 1"].AttributeStore.GetValue));
                Assert.Contains("set matrix_gain \"Program Audio 1\" \"Recording 1\" -3", ProjectSerializer.CommandsFromPresetXml(chain.Presets.GetPreset("All").Xml));
            }
            finally
            {
                File.Delete(path);
                DocViewFactory.Instance.Destroy();
            }
        }

        private static IEnumerable<Control> Descendants(Control control)
        {
            // Depth first: each child is followed by all of its own descendants.
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
        }

        [Fact]
        public void HeadersKeepBlanksAndHideTheChannelsOfCollapsedGroups()
        {
            foreach (bool expanded in new[] { true, false })
            {
                MatrixDisplayItem group = new MatrixDisplayItem("Mics", expanded, null);
                MatrixDataSource source = new MatrixDataSource();
                // The expected strings show the result. Both lists start with two blanks, the two
                // inner row blanks come out as one, and the last row blank is gone. Mic 1 appears
                // only while Mics is expanded.
                source.RebuildHeaders(
                    new[] { new MatrixDisplayItem(), group, new MatrixDisplayItem("Mic 1", false, group), new MatrixDisplayItem(),
                            new MatrixDisplayItem(), new MatrixDisplayItem("Program", false, null), new MatrixDisplayItem() },
                    new[] { new MatrixDisplayItem(), new MatrixDisplayItem("Out 1", false, null) }, 2, 2);
                Assert.Equal(expanded ? "_ _ Mics Mic 1 _ Program" : "_ _ Mics _ Program", Names(source.MatrixRowHeaders));
                Assert.Equal("_ _ Out 1", Names(source.MatrixColumnHeaders));

                MatrixCrosspoint crosspoint = new MatrixCrosspoint(source, "Program", "Out 1");
                source.AddCrosspoint(crosspoint);
                // Program is at row 5 when expanded and row 4 when collapsed, and column 2 is Out
                // 1. The value model must find the crosspoint at the visible position.
                Position cell = new Position(expanded ? 5 : 4, 2);
                Assert.Same(crosspoint, new MatrixCrosspointValueModel(source).GetValue(new CellContext(null, cell, null)));
            }
        }

        private static string Names(List<MatrixDisplayItem> headers)
        {
            // Blank headers print as "_", so the expected strings can be read one position at a
            // time.
            return string.Join(" ", headers.ConvertAll(h => h.IsBlank ? "_" : h.ChannelName));
        }
    }
}
