using System;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// The program's entry point.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
        }
    }
}
