/*
 * Holds a template expression's value, tagged by dataType as a double, string, error or byte
 * stream; ErrorExpr keeps its message in StringVal, and the bool conversion lets a caller test any
 * result for failure directly.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GameFontMaker
{
    internal partial struct TemplateProcessor
    {
        public class Expr
        {
            public EDataType dataType;
            public string StringVal;
            public double DoubleVal;
            public readonly List<byte> ByteData = new List<byte>();

            public Expr(double val)
            {
                dataType = EDataType.eDouble;
                DoubleVal = val;
            }
            public Expr(string val)
            {
                dataType = EDataType.eString;
                StringVal = val;
            }

            public static implicit operator bool(Expr e)
            {
                // Every type except eError converts to true.
                return e.dataType != EDataType.eError;
            }

            public int GetIntVal()
            {
                // Rounds half up: 2.5 gives 3, and -2.5 gives floor(-2.0) = -2.
                return (int)Math.Floor(DoubleVal + 0.5);
            }
        }
        public class ErrorExpr : Expr
        {
            public ErrorExpr(string Msg):base(Msg)
            {
                dataType = EDataType.eError;
            }
        }
        public class ByteStreamExpr : Expr
        {
            public unsafe ByteStreamExpr(int inByteCount, byte* inNativeData, bool swapEndian) : base(0)
            {
                // Replaces the eDouble tag set by base(0).
                dataType = EDataType.eByteStream;
                for (int x = 0; x < inByteCount; ++x)
                {
                    // A null pointer still yields inByteCount zero bytes; with swapEndian and 4
                    // bytes, x = 0 reads index 3, reversing byte order.
                    if (inNativeData != null)
                        ByteData.Add(inNativeData[swapEndian ? (inByteCount - 1) - x : x]);
                    else
                        ByteData.Add(0);
                }
            }
        }
    }
}
