/*
 * Checks MathExpression.Evaluate, which applies operators left to right unless parentheses group
 * them, and takes named variables as decimal strings from a Hashtable. It also checks the size
 * text from FileUtil.GenerateSizeString.
 */
using System;
using System.Collections;
using EvbeTor.ReusableCode.Expressions;
using EvbeTor.ReusableCode.Util;
using Xunit;

namespace EvbeTor.Tests.ReusableCode
{
	public class MathExpressionTests
	{
		/// <summary>
		/// Worked cases: 2+3 gives 5, then *5 gives 25; with brackets it is 2+15, or 17. With value
		/// 7.3, 10-4-7.3 gives -1.3.
		/// </summary>
		[Theory]
		[InlineData("2+3*5", "25")]
		[InlineData("2+(3*5)", "17")]
		[InlineData("(1.2 * 5 + value) * 4", "53.2")]
		[InlineData("10 - 4 - value", "-1.3")]
		[InlineData("-value + 10", "2.7")]
		[InlineData("-(2*3) % 4", "-2")]
		[InlineData("7 / .5", "14")]
		public void ExpressionsAreEvaluatedLeftToRight(string expression, string result)
		{
			Hashtable variables = new Hashtable();
			variables.Add("value", "7.3");
			Assert.Equal(decimal.Parse(result), MathExpression.Evaluate(expression, variables));
		}

		[Theory]
		[InlineData("(1+2")]
		[InlineData("1.2.3")]
		[InlineData("2 -")]
		[InlineData("2 $ 3")]
		[InlineData("unknown + 1")]
		[InlineData("bad * 2")]
		public void IllegalExpressionsThrow(string expression)
		{
			Hashtable variables = new Hashtable();
			// A variable whose text is no number fails like an unknown name: both throw
			// ArgumentException.
			variables.Add("bad", "seven");
			Assert.Throws<ArgumentException>(() => MathExpression.Evaluate(expression, variables));
		}

		[Fact]
		public void DivisionByZeroThrows()
		{
			// A null table is accepted when the expression names no variables.
			Assert.Throws<DivideByZeroException>(() => MathExpression.Evaluate("1/(2-2)", null));
		}

		[Theory]
		[InlineData(1023L, "1023 Bytes")]
		[InlineData(1536L, "1.5 KB")]
		[InlineData(5767168L, "5.5 MB")]
		[InlineData(123456789L, "118 MB")]
		[InlineData(3298534883328L, "3072 GB")]
		public void FileSizesAreShownInTheLargestFittingUnit(long size, string text)
		{
			// 1536 bytes is 1536/1024, shown as 1.5 KB; 1023 stays in bytes.
			Assert.Equal(text, FileUtil.GenerateSizeString(size));
		}
	}
}
