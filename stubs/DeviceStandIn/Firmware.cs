// DEVICE STAND-IN part (see Program.cs): receives firmware images as FileSender sends them:
//   fw_begin <bootloader|kernel|rootfs> <size> <block size> <blocks per ack> <crc check 0|1>  ->  fw_ack 0
//   fw_data <hex>       (at most <block size> bytes)  ->  fw_ack <bytes so far> after every <blocks per
//                        ack> blocks and after the last one, else no answer
//   fw_end              ->  fw_done <size> when the bytes received match the size of fw_begin, else
//                            fw_error size <received> <size>
//   set accept_flash_image <bus ID> [kernel|rootfs|kernel_rootfs]  ->  val accept_flash_image ...
//   set sys_reboot      ->  val sys_reboot   (forgets the images)
// and prints the sizes it received.
using System;
using System.Collections.Generic;
using System.IO;
using Dratavia.BRABEVIO.Commands;

namespace DeviceStandIn
{
    public static partial class Program
    {
        private class Image
        {
            public string Type;
            public int Size;
            public int BlockSize;
            public int BlocksPerAck;
            public int Blocks;
            public MemoryStream Data = new MemoryStream();
        }

        private static Image image;
        private static List<Image> images = new List<Image>();

        private static ParseResult Firmware(SerendipityCommand command, SerendipityCommandArgumentType argType, object userArgument)
        {
            List<string> a = command.Tokens.ConvertAll(delegate(SerendipityCommandToken t) { return t.Value; });
            if (command.CommandName == "fw_begin")
            {
                if (a.Count != 5)
                    return ParseResult.ArgumentMismatch;
                image = new Image() { Type = a[0], Size = int.Parse(a[1]), BlockSize = int.Parse(a[2]), BlocksPerAck = int.Parse(a[3]) };
                Console.WriteLine("firmware: receiving {0}, {1} bytes, crc check {2}", a[0], a[1], a[4]);
                reply = "fw_ack 0";
            }
            else if (command.CommandName == "fw_data" || command.CommandName == "fw_end")
            {
                if (image == null)
                    throw new FormatException("NoTransfer");
                if (command.CommandName == "fw_data")
                {
                    if (a.Count != 1 || a[0].Length > 2 * image.BlockSize)
                        return ParseResult.ArgumentMismatch;
                    for (int i = 0; i + 1 < a[0].Length; i += 2)
                        image.Data.WriteByte(Convert.ToByte(a[0].Substring(i, 2), 16));
                    reply = ++image.Blocks % image.BlocksPerAck == 0 || image.Data.Length >= image.Size ? "fw_ack " + image.Data.Length : null;
                    return ParseResult.Success;
                }
                Console.WriteLine("firmware: received {0}, {1} bytes, header said {2}", image.Type, image.Data.Length, image.Size);
                reply = image.Data.Length == image.Size ? "fw_done " + image.Size : "fw_error size " + image.Data.Length + " " + image.Size;
                if (image.Data.Length == image.Size)
                    images.Add(image);
                image = null;
            }
            else if (command.CommandName == "accept_flash_image" && a.Count > 0)
            {
                Console.WriteLine("firmware: accept_flash_image {0}: {1}", string.Join(" ", a),
                    string.Join(", ", images.ConvertAll(delegate(Image i) { return i.Type + " " + i.Data.Length + " bytes"; })));
                reply = "val " + command.CommandName + " " + string.Join(" ", a);
            }
            else if (command.CommandName == "sys_reboot")
            {
                Console.WriteLine("firmware: reboot");
                images.Clear();
                reply = "val sys_reboot";
            }
            else
                return ParseResult.ArgumentMismatch;
            return ParseResult.Success;
        }
    }
}
