// Stand-in for the next client's setup program (a host program, not rebuilt): says it was started and with which arguments, then ends.
using System;

namespace DalreNoSetup
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.WriteLine("DalreNoSetup started with arguments: " + string.Join(" ", args));
            return 0;
        }
    }
}
