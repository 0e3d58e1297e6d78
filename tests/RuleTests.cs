/*
 * Pins down edge cases of the evaluator's parsing: a sign that follows a parenthesis or precedes a
 * variable, an unclosed parenthesis that precedes a function call, numbers read with the current
 * culture, and division by zero. Messages are checked through JobTests.Throws, and the ComEval
 * check confirms that the same text passes through with the expression appended.
 */
using System.Globalization;
using ExpressionEvaluator;
using Xunit;

namespace ExpressionEvaluator.Tests
{
	public class RuleTests
	{
		[Fact]
		public void FoldsSignAfterParenAndBeforeVariable()
		{
			Eval oEval = new Eval();
			oEval.SetVariable("x", 3);
			// A sign directly after "(" applies only to the next number, so this gives (-3)+1, not
			// -(3+1).
			Assert.Equal(-2, oEval.Evaluate("(-3+1)"));
			Assert.Equal(2, oEval.Evaluate("abs(-3+1)"));
			Assert.Equal(0.5, oEval.Evaluate("sin(-30+60)"), 10);
			Assert.Equal(-2, oEval.Evaluate("2+(-3+1)*2"));
			Assert.Equal(-2, oEval.Evaluate("-x+1"));
			Assert.Equal(-6, oEval.Evaluate("2*-x"));
			Assert.Equal(-2, oEval.Evaluate("-3+1"));
			Assert.Equal(-3, oEval.Evaluate("-(3)"));
			Assert.Equal(-3, oEval.Evaluate("(-3)"));
			Assert.Equal(-4, oEval.Evaluate("1-2-3"));
			Assert.Equal(1, oEval.Evaluate("3+-2"));
			Assert.Equal(1, oEval.Evaluate("3-+2"));
		}

		[Fact]
		public void ReportsUnclosedParenBeforeFunction()
		{
			Eval oEval = new Eval();
			// The open "(" before sin must still be reported even though the function's own
			// parentheses balance.
			Assert.Equal("unmatched '('", JobTests.Throws(oEval, "2+(sin(30)"));
			Assert.Equal("unmatched '('", JobTests.Throws(oEval, "2*(abs(3)"));
			Assert.Equal("unmatched '('", JobTests.Throws(oEval, "sin(30)+(2"));
			Assert.Equal(2, oEval.Evaluate("sqr(sqr(16))"));
			Assert.Equal(1, oEval.Evaluate("2*sin(30)"), 10);
			string strError = "";
			new ComEval().Evaluate("2+(sin(30)", ref strError);
			Assert.Equal("unmatched '(' evaluating '2+(sin(30)'", strError);
		}

		[Fact]
		public void ReadsNumbersWithTheCultureThatParsesThem()
		{
			// Both cultures are saved and restored in finally, so a failing assertion cannot leak
			// de-DE into other tests.
			CultureInfo oCulture = CultureInfo.CurrentCulture, oUICulture = CultureInfo.CurrentUICulture;
			try
			{
				CultureInfo.CurrentCulture = new CultureInfo("de-DE");
				// The UI culture stays en-US, under which the English message text is expected.
				CultureInfo.CurrentUICulture = new CultureInfo("en-US");
				Eval oEval = new Eval();
				// Under de-DE the comma is the decimal separator, so "2,5" is 2.5, while "." is
				// rejected.
				Assert.Equal(5, oEval.Evaluate("2,5*2"));
				Assert.StartsWith("Unexpected character '.'", JobTests.Throws(oEval, "2.5*2"));
			}
			finally
			{
				CultureInfo.CurrentCulture = oCulture;
				CultureInfo.CurrentUICulture = oUICulture;
			}
		}

		[Fact]
		public void DividesByZeroAsDoubles()
		{
			Eval oEval = new Eval();
			Assert.Equal(double.PositiveInfinity, oEval.Evaluate("5/0"));
			Assert.True(double.IsNaN(oEval.Evaluate("0/0")));
			Assert.Equal(2.5, oEval.Evaluate("10/4"));
		}
	}
}
