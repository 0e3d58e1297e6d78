/*
 * Exercises the evaluator through its two front ends: Eval, which reports problems by throwing
 * EvalException, and ComEval, which reports them as text through a ref string and returns 0. Each
 * test builds a fresh instance and checks results or exact message text, so these strings fix the
 * wording that callers see. The Throws helper is shared with RuleTests.
 */
using System;
using ExpressionEvaluator;
using Xunit;

namespace ExpressionEvaluator.Tests
{
	public class JobTests
	{
		/// <summary>
		/// Asserts that evaluation fails with EvalException and returns the message, so callers can
		/// compare the full text.
		/// </summary>
		internal static string Throws(Eval oEval, string strExpression)
		{
			return Assert.Throws<EvalException>(() => oEval.Evaluate(strExpression)).Message;
		}

		[Fact]
		public void EvaluatesOperatorsByPrecedence()
		{
			Eval oEval = new Eval();
			Assert.Equal(14, oEval.Evaluate("2+3*4"));
			Assert.Equal(20, oEval.Evaluate("(2+3)*4"));
			Assert.Equal(3, oEval.Evaluate("10-4-3"));
			Assert.Equal(1, oEval.Evaluate("8/4/2"));
			// Power binds tighter than multiplication: 2^3=8, then 8*2=16, then 1+16=17.
			Assert.Equal(17, oEval.Evaluate("1+2^3*2"));
			Assert.Equal(5, oEval.Evaluate("3--2"));
			Assert.Equal(-10, oEval.Evaluate("5*-2"));
			Assert.Equal(-6, oEval.Evaluate("2*-(1+2)"));
		}

		[Fact]
		public void EvaluatesFunctionsInDegrees()
		{
			Eval oEval = new Eval();
			Assert.Equal(0.5, oEval.Evaluate("sin(30)"), 10);
			Assert.Equal(4, oEval.Evaluate("sqr(16)"));
			Assert.Equal(2, oEval.Evaluate("ABS(-2)"));
			Assert.Equal(30, oEval.Evaluate("asin(0.5)"), 10);
			// Inverse functions are expected to return degrees in 0..360, so -30 wraps to 330.
			Assert.Equal(330, oEval.Evaluate("asin(-0.5)"), 10);
			Assert.Equal(2, oEval.Evaluate("log(100)"), 10);
			Assert.Equal("Unknown function 'foo'", Throws(oEval, "foo(2)"));
		}

		[Fact]
		public void UsesVariablesOnEvalAndComEval()
		{
			Eval oEval = new Eval();
			Assert.Equal(Math.PI, oEval.Evaluate("PI"));
			// Variable names are case-sensitive: the built-in PI exists but pi does not.
			Assert.Equal("Unknown variable 'pi'", Throws(oEval, "pi"));
			oEval.SetVariable("y", 2);
			Assert.Equal(7, oEval.Evaluate("y*3+1"));
			oEval.ClearVariables();
			Assert.Equal("Unknown variable 'y'", Throws(oEval, "y"));

			ComEval oComEval = new ComEval();
			string strError = "";
			oComEval.SetVariable("y", 2);
			Assert.Equal(4, oComEval.Evaluate("y*2", ref strError));
			oComEval.ClearVariables();
			// After ClearVariables even the built-in PI is gone, and ComEval appends " evaluating
			// '<expression>'" to the message.
			oComEval.Evaluate("PI", ref strError);
			Assert.Equal("Unknown variable 'PI' evaluating 'PI'", strError);
		}

		[Fact]
		public void ReportsBadInput()
		{
			Eval oEval = new Eval();
			Assert.Equal("Nothing given", Throws(oEval, ""));
			Assert.Equal("Unexpected character '$' at index  '2'", Throws(oEval, "2+$"));
			Assert.Equal("unmatched '('", Throws(oEval, "2+(3"));
			Assert.StartsWith("No matching '('", Throws(oEval, "2+3)"));
			// One followed by sixty "+1" terms is expected to exceed the evaluator's depth limit.
			Assert.Equal("Expression too complex", Throws(oEval, "1" + string.Concat(System.Linq.Enumerable.Repeat("+1", 60))));
		}

		[Fact]
		public void ComEvalReturnsErrorText()
		{
			ComEval oEval = new ComEval();
			// The error starts non-empty so the test proves that a successful call resets it to
			// "".
			string strError = "x";
			Assert.Equal(14, oEval.Evaluate("2+3*4", ref strError));
			Assert.Equal("", strError);
			Assert.Equal(0, oEval.Evaluate("2+$", ref strError));
			Assert.Equal("Unexpected character '$' at index  '2' evaluating '2+$'", strError);
			// Unlike Eval, which returns infinity and NaN as plain doubles, ComEval returns 0 and
			// reports them as errors.
			Assert.Equal(0, oEval.Evaluate("5/0", ref strError));
			Assert.Equal("Error expression '5/0' result is infinity", strError);
			Assert.Equal(0, oEval.Evaluate("0/0", ref strError));
			Assert.Equal("Error expression '0/0' result is not a number", strError);
			Assert.Equal(0, oEval.Evaluate("1..2", ref strError));
			Assert.Equal("Error in expression '1..2'", strError);
		}

		[Fact]
		public void TranslatesMessages()
		{
			Eval oEval = new Eval();
			// The handler receives a resource ID and the English text, and whatever it leaves in
			// strValue becomes the message.
			oEval.OnTranslate += delegate(int lResourceID, ref string strValue) { strValue = lResourceID + ":" + strValue; };
			Assert.Equal("9:Nothing given", Throws(oEval, ""));

			ComEval oComEval = new ComEval();
			oComEval.OnTranslate += delegate(int lResourceID, ref string strValue) { strValue = strValue.ToUpper(); };
			string strError = "";
			oComEval.Evaluate("y", ref strError);
			Assert.Equal("UNKNOWN VARIABLE 'y' EVALUATING 'y'", strError);

			// A third handler that throws must neither break a good evaluation nor stop the
			// earlier handler's uppercase text from being reported.
			oComEval.OnTranslate += delegate(int lResourceID, ref string strValue) { throw new InvalidOperationException(); };
			Assert.Equal(14, oComEval.Evaluate("2+3*4", ref strError));
			oComEval.Evaluate("", ref strError);
			Assert.Equal("NOTHING GIVEN EVALUATING ''", strError);
		}

		[Fact]
		public void ConvertsAngles()
		{
			Eval oEval = new Eval();
			Assert.Equal(Math.PI, oEval.Deg2Rad(180), 10);
			Assert.Equal(180, oEval.Rad2Deg(Math.PI), 10);
			// Negative angles are expected to wrap into 0..360 degrees, so -90 becomes 270.
			Assert.Equal(270, oEval.Rad2Deg(-Math.PI / 2), 10);
		}
	}
}
