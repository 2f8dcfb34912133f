/*
 * Exposes one static method that returns the sum of two 32-bit integers.
 */
using System;

namespace PythonDLL
{
    public class RCU
    {
        public static Int32 ABC(Int32 a, Int32 b) { return (a + b); }
    }
}
