using System;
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
		}
	}
}
