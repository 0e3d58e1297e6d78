using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace ExpressionEvaluator
{
	#region Eval class
    /// <summary>
    /// CharDevice math expression evaluator
    /// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces(typeof(ITranslateEvents))]
    [Guid(Eval.ClassId)]
	[ComVisible(true)]
	public class Eval : IEval
	{
		internal const string ClassId = "29B4ACA0-1CED-4CB7-919D-703BF472E3FD";
		internal const string InterfaceId = "477C6A5E-C0BF-443D-AC1C-DF495DAE28A7";
		internal const string EventsId = "D47F12B5-1DF1-4877-84EB-FDBCFADC3E39";

		public const double PI = Math.PI;

		/// <summary>
		/// Parallel arrays indexed 0..top; slot i of both describes one token, kept in input order.
		/// </summary>
		private string[] strTokStack;			// track and evaluate token strings
		private TokType[] TokStack;				// track token types
		/// <summary>
		/// -1 means the stack is empty.
		/// </summary>
		private int top = -1;					// index of top of math stack
		private int parenLevel = 0;				// paren cnt logic
		private int index = 0;					// for debug - highlight error position in string
		
		private Dictionary<string,double> m_variables;	// Variable name/value tracking

		private enum TokType { Number, Operator, Paren, Variable, Function, End, Error }
		private enum EvalState { Start, Process, Done }

		/// <summary>
		/// Limit on tokens held at once; folded signs and collapsed groups free slots.
		/// </summary>
		private const int maxStackCount = 100;

		public Eval()
		{
			strTokStack = new string[maxStackCount];
			TokStack = new TokType[maxStackCount];

			m_variables = new Dictionary<string, double>();
			// PI is an ordinary entry: SetVariable can change it and ClearVariables removes it.
			SetVariable("PI", PI);
		}

		private Translate m_TranslateEvent;
		public event Translate OnTranslate
		{
			add
			{
				Translate oldHandler;
				Translate newHandler;
				do
				{
					oldHandler = m_TranslateEvent;
					newHandler = (Translate)System.Delegate.Combine(oldHandler, value);
				}
				while (System.Threading.Interlocked.CompareExchange<Translate>(ref m_TranslateEvent, newHandler, oldHandler) != oldHandler);
			}
			remove
			{
				Translate oldHandler;
				Translate newHandler;
				do
				{
					oldHandler = m_TranslateEvent;
					newHandler = (Translate)System.Delegate.Remove(oldHandler, value);
				}
				while (System.Threading.Interlocked.CompareExchange<Translate>(ref m_TranslateEvent, newHandler, oldHandler) != oldHandler);
			}
		}

		// Helper function to translate string keys
		private string Translate(int resID, string strValue)
		{
			// Without a subscriber the default text is returned. A throwing handler does not stop
			// evaluation.
			if (m_TranslateEvent != null)
			{
				try
				{
					m_TranslateEvent(resID, ref strValue);
				}
				catch (Exception)
				{	// Trap errors in handling Translate event gracefully
					// ignore
				}
			}

			return strValue;
		}

		// decode and evaluate math - worker bee
        /// <summary>
        /// intenal handling, decode reduce and evaluate larger and larger expression parsings
        /// </summary>
        /// <param name="arg1">left operand</param>
        /// <param name="op">operator</param>
        /// <param name="arg2">right operand</param>
        /// <returns>value of all of the inputs supplied</returns>
		private double eval(double arg1, string op, double arg2)
		{
			switch (op)
			{
				case "+":				// addition
					return arg1 + arg2;
				case "-":				// subtraction
					return arg1 - arg2;
				case "*":				// multiplication
					return arg1 * arg2;
				case "/":				// division
					// x/0 gives infinity and 0/0 NaN, which ComEval reports.
					return arg1 / arg2;
				case "^":				// exponential XxY
					// A negative base with a fractional exponent gives NaN, and 0^-1 gives
					// infinity.
					return Math.Pow(arg1, arg2);
				default:				// unknown operator - error here at runtime
					throw new EvalException("Unknown operator '" + op + "'");
			}
		}

		// enforce order of operations (by TokStack recursion terminus) and evaluate the subsets of an expression
        /// <summary>
        /// Digest each talken from an expression and account for paren levels and operator precidence
        /// </summary>
        /// <param name="bToParen">true when a closing paren triggered the evaluation</param>
        /// <returns>value of the evaluated (sub)expression</returns>
		private double digest(bool bToParen)
		{
			double tmp = 0;			// interim result

			// establish bounds for this (sub)expression
			int stackBottom = 0;										// bottom of (sub)expression
			// Assumes the top holds an operand with an operator directly below it.
			int op = top - 1;											// dominant operator

			// closing paren found to cause the evaluation recursion
			if (bToParen == true)
			{
				// walk down the postfix stack until the matched open paren or function label
				// calculate the sub expression within the parenthesis
				// return the partial calculation to the caller recursively
				for (int i = top - 1; i >= 0; i--)
				{
					// Function tokens keep their '(' and also open a group; the nearest one below
					// the ')' bounds the innermost group.
					if (strTokStack[i] == "(" ||
						TokStack[i] == TokType.Function)
					{
						stackBottom = i + 1;					// top of paren contents
						break;
					}
				}
				// Neither '(' nor a function label was found below the ')'.
				if (stackBottom == 0)
					// stackBottom == 0 - mathcing open paren not found
					throw new EvalException(Translate(1, "No matching '(' at index '%1'").Replace("%1", index.ToString()));
			}

			// Walk the contents of the expression
			//  collapsing higher precidence operators and evaluate their results
			//  until a single value is left on the stack
			for (int i = top - 3; i >= stackBottom; i -= 2)
			{
				// check low precedence operator for higher recedence
				if (Precidence(TokStack[i], strTokStack[i]) >= Precidence(TokStack[op], strTokStack[op]))
					op = i;
			}

			// does top of stack match function signature then open paren closeout 
			//  or the end of the expression
			if (bToParen == true && stackBottom == 0 && top <= 2)
			{
				// handle case where sub expression opens and closes unary expression
				//  ie OP N (Function (Paren))
				if (TokStack[top - 1] == TokType.Operator &&
					TokStack[top] == TokType.Number)
				{
					tmp = eval(0, strTokStack[top - 1], double.Parse(strTokStack[top]));
					pop(top, 1);
					replaceTop(TokType.Number, tmp.ToString());
				}
				if (TokStack[top - 1] == TokType.Function &&
					TokStack[top] == TokType.Number)
				{
					tmp = Func(strTokStack[top - 1], double.Parse(strTokStack[top]));
					pop(top, 1);
					return tmp;
				}
				else if (TokStack[top - 1] == TokType.Paren &&
					TokStack[top] == TokType.Number)
				{
					tmp = double.Parse(strTokStack[top]);
					pop(top, 1);
					return tmp;
				}
				throw new EvalException(Translate(1, "No matching '(' at index '%1'").Replace("%1",index.ToString()));
			}

			// walk down the expression stack until the contents of the parenthesis 
			// have been reduced to a single result
			while (top != stackBottom)
			{
				// look for sequencing issues
				if (op - 1 < 0)
				{
					// An unclosed '(' left at slot 0 when the input ends: '(2+3' fails here.
					if (bToParen == false &&
						TokStack[op] == TokType.Paren)
						// closing paren null expression - and error
						throw new EvalException(Translate(4, "Expected matching ')' at index '%1'").Replace("%1", index.ToString()));

					// print final result
					if (top == 1 && 
						TokStack[top-1] == TokType.Operator &&
						TokStack[top] == TokType.Number)
					{
						// Leading sign before a group: '-(3)' leaves -,3 on the stack and yields
						// -3.
						tmp = eval(0, strTokStack[top - 1], double.Parse(strTokStack[top]));
						pop(top, 2);
						return tmp;
					}

					// or provide a blanket error message
					throw new EvalException(Translate(4, "Expression error at index '%1'").Replace("%1",index.ToString()));
				}
				else if (TokStack[op - 1] != TokType.Number)
				{
					// handle case where sub expression opens and closes unary expression
					//  ie OP N (Function (Paren))
					if (TokStack[top - 1] == TokType.Operator &&
						TokStack[top] == TokType.Number)
					{
						// Sign just inside a group before a nested group, as in '(-(3))': fold it
						// into the group's value, then the Paren branch below returns -3.
						tmp = eval(0, strTokStack[top - 1], double.Parse(strTokStack[top]));
						pop(top, 1);
						replaceTop(TokType.Number, tmp.ToString());
					}
					if (TokStack[top - 1] == TokType.Function &&
						TokStack[top] == TokType.Number)
					{
						// A function label sits right under the value: apply it and leave the
						// label for the caller to overwrite.
						tmp = Func(strTokStack[top - 1], double.Parse(strTokStack[top]));
						pop(top, 1);
						return tmp;
					}
					else if (TokStack[top - 1] == TokType.Paren &&
						TokStack[top] == TokType.Number)
					{
						tmp = double.Parse(strTokStack[top]);
						pop(top, 1);
						return tmp;
					}
					throw new EvalException(Translate(4, "Expected matching ')' at index '%1'").Replace("%1", index.ToString()));
				}

				// evaluate the highest order operator
				//   track and combine the result 
				tmp = eval(double.Parse(strTokStack[op - 1]),
										strTokStack[op],
										double.Parse(strTokStack[op + 1]));

				// sub expression not in place for paren evaluation
				if (top - 2 == stackBottom)
				{	// trim paren tokens off the stack handle function expressions
					// Only left operand, operator and right operand remain, so all three go. In a
					// paren group this leaves the '(' or function token on top, and the caller
					// overwrites it with the returned value; a function token is applied first.
					pop(op - 1, 3);
					if (top >= 0)
					{
						if (TokStack[top] == TokType.Function)
							tmp = Func(strTokStack[top], tmp);
					}

					return tmp;
				}

				// collapse this more tightly evaluated operator result
				// and process the resulting subexpression
				pop(op, 2);
				// pop removed the operator and right operand, and the left slot now takes the
				// result. For 2+3*4 the stack goes 2,+,3,*,4 then 2,+,12 then 14. Results are kept
				// as text and parsed again on the next step.
				TokStack[op - 1] = TokType.Number;
				strTokStack[op - 1] = tmp.ToString();

				// reset the operator precidence
				op = top - 1;
				for (int i = top - 3; i >= stackBottom; i -= 2)
				{
					if (Precidence(TokStack[i], strTokStack[i]) >= Precidence(TokStack[op], strTokStack[op]))
						op = i;
				}
			}

			// return a single result value for complete evaluation
			tmp = double.Parse(strTokStack[stackBottom]);
			pop(stackBottom, 1);

			//  handle buried, nested function coding
			if (top >= 0 && TokStack[top] == TokType.Function)
			{
				// Single value inside a function, as in sin(30): pop leaves the function label on
				// top, so it is applied here and gives about 0.5.
				tmp = Func(strTokStack[top], tmp);
			}

			return tmp;
		}

		// evaluate the supported functions
		private double Func(string strFunc, double arg)
		{
			// Function names match in any case and include the trailing '('; variable names are
			// case-sensitive.
			switch (strFunc.ToLower())
			{
				case "abs(":
					return Math.Abs(arg);
				case "sin(":
					// Trig functions take degrees: sin(-30) is taken as sin(330) and gives about
					// -0.5.
					return Math.Sin(Deg2Rad(arg));
				case "cos(":
					return Math.Cos(Deg2Rad(arg));
				case "tan(":
					return Math.Tan(Deg2Rad(arg));
				case "rad2deg(":
					return Rad2Deg(arg);
				case "deg2rad(":
					return Deg2Rad(arg);
				case "csc(":
					// Plain double division here, so csc(0) is infinity, as with the '/' operator.
					return 1 / Math.Sin(Deg2Rad(arg));
				case "sec(":
					return 1 / Math.Cos(Deg2Rad(arg));
				case "cot(":
					return 1 / Math.Tan(Deg2Rad(arg));
				case "asin(":
					// Inverse functions return degrees in 0..360 through Rad2Deg, so asin(-0.5)
					// gives about 330, not -30.
					return Rad2Deg(Math.Asin(arg));
				case "acos(":
					return Rad2Deg(Math.Acos(arg));
				case "atan(":
					return Rad2Deg(Math.Atan(arg));
				case "acsc(":
					return Rad2Deg(Math.Asin(1 / arg));
				case "asec(":
					return Rad2Deg(Math.Acos(1 / arg));
				case "acot(":
					return Rad2Deg(Math.Atan(1 / arg));
				case "sqr(":
					// Negative input gives NaN.
					return Math.Pow(arg, 0.5);
				case "log(":
					return Math.Log10(arg);
				case "ln(":
					return Math.Log(arg);
				default:
					// Strip the '(' kept in the token, so 'foo(' is reported as 'foo'.
					throw new EvalException(Translate(5, "Unknown function '%1'").Replace("%1", strFunc.Substring(0, strFunc.Length-1)));
			}
		}

		/// <summary>
		/// drop all of the assigned variables in use
		/// </summary>
		public void ClearVariables()
		{
			// This also removes PI, which only the constructor adds.
			m_variables.Clear();
		}

        /// <summary>
        /// explicit assignment of a numerical value to a variable name
        /// </summary>
        /// <param name="strVariableName">name of a variable in an expression</param>
        /// <param name="dValue">value of a variable in an expression</param>
		public void SetVariable(string strVariableName, double dValue)
		{
            // override previous variable assignments
			m_variables[strVariableName] = dValue;
		}

        /// <summary>
        /// Find and validate the value of a variable in an expression
        /// </summary>
        /// <param name="strVariable">name of a variable in an expression</param>
        /// <returns>Value of the variable if assigned</returns>
		private double LookupVariable(string strVariable)
		{
			// Lookup is case-sensitive: 'pi' is unknown while 'PI' is set.
			if (m_variables.ContainsKey(strVariable) == false)
			{
                // specific variable name was not assigned
				throw new EvalException(Translate(6, "Unknown variable '%1'").Replace("%1", strVariable));
			}

			return m_variables[strVariable];
		}

        /// <summary>
        /// Convert input degrees to radians
        /// </summary>
        /// <param name="degrees">angle in degrees</param>
        /// <returns>angle in radians</returns>
		public double Deg2Rad(double degrees)
		{
			// Normalize into 0..360 first: -360 becomes 0, and 720 becomes 360.
			while (degrees < 0)
				degrees += 360;
			while (degrees > 360)
				degrees -= 360;
			return Eval.PI * degrees / 180;
		}
        /// <summary>
        /// Convert input angle in radians to degrees
        /// </summary>
        /// <param name="rad">angle in radians</param>
        /// <returns>angle in degrees</returns>
		public double Rad2Deg(double rad)
		{
			// Wraps into 0..2π, so results lie in 0..360 degrees.
			while (rad < 0)
				rad += 2 * Eval.PI;
			while (rad > 2 * Eval.PI)
				rad -= 2 * Eval.PI;
			return rad / Math.PI * 180;
		}


		/// <summary>
		/// stack handling subroutines to work the postfix values
		///  place an item on top of the stack
		/// </summary>
		/// <param name="t">token type</param>
		/// <param name="tok">token value</param>
		private void push(TokType t, string tok)
		{
			// top is raised before the check, so after an overflow it stays past the end until
			// Evaluate resets it.
			++top;

			if( top >= maxStackCount )
				throw new EvalException( Translate( 7, "Expression too complex" ) );

			TokStack[top] = t;
			strTokStack[top] = tok;
		}

		/// <summary>
		/// stack handling subroutines to work the postfix values
		/// remove parts of the stack between itemss marked for removal
		/// </summary>
		/// <param name="index">start of items for removal</param>
		/// <param name="cnt">number of items for removal</param>
		private void pop(int index, int cnt)
		{
			// Removes cnt items starting at index by shifting the rest down: with top 4, pop(1,2)
			// moves slots 3 and 4 to 1 and 2 and leaves top at 2.
			top -= cnt;
			for (int i = index; i <= top; i++)
			{
				TokStack[i] = TokStack[i + cnt];
				strTokStack[i] = strTokStack[i + cnt];
			}
		}

		/// <summary>
		/// stack handling subroutines to work the postfix values
		/// handle replacements on the top of the stack
		/// </summary>
		/// <param name="t">token type</param>
		/// <param name="tok">token value</param>
		private void replaceTop(TokType t, string tok)
		{
			TokStack[top] = t;
			strTokStack[top] = tok;
		}

		/// <summary>
		/// map operator strings to importance
		/// </summary>
		/// <param name="t">token type</param>
		/// <param name="tok">operator</param>
		/// <returns>1-5, 5 is high</returns>
		private int Precidence(TokType t, string tok)
		{
			switch (t)
			{
				case TokType.Operator:
					switch (tok)
					{
						case "+":
							return 1;
						case "-":
							return 1;
						case "*":
							return 2;
						case "/":
							return 2;
						case "^":
							return 3;
					}
					break;
				case TokType.Paren:
					// Paren and Function outrank every operator, so the scan in digest lands on an
					// unclosed group and reports it; numbers rank 0.
					return 4;
				case TokType.Function:
					return 5;
			}

			// nothing found
			return 0;
		}

		/// <summary>
		/// calc the value of the supplied expression with embeded operator precidence
		/// </summary>
		/// <param name="strExpression">math expression to process</param>
		/// <returns>evaluated result</returns>
		public double Evaluate(string strExpression)
		{
			// helpers and state management
			index = 0;
			string tok = "";
			double tokVal = 0;
			// State is reset on each call, so an instance can be reused after an error. The stacks
			// are fields, so one instance handles one expression at a time.
			top = -1;
			parenLevel = 0;

			// walk the expression one value at a time
			EvalState state = EvalState.Start;
			while (state != EvalState.Done)
			{
				switch (state)
				{
					// first token and an opening paren
					case EvalState.Start:
						{
							// expect and handle openning values
							TokType type = NextTok(strExpression, ref index, ref tok);
							switch (type)
							{
								case TokType.End:
									// no input given
									throw new EvalException( Translate( 9, "Nothing given" ) );
								case TokType.Paren:
									// track parenthesis if seen
									if (tok == "(")
									{
										parenLevel++;
										push(type, tok);
									}
									else
									{
										throw new EvalException( Translate( 8, "Unexpected ')' at index  '%1'" ).Replace("%1", index.ToString()));
									}
									break;
								case TokType.Variable:
									// use Number type for Variable values (enhancement for version 3)
									push(TokType.Number, LookupVariable(tok).ToString());
									break;
								case TokType.Function:
									// a function label opens a group like '('
									parenLevel++;
									goto default;
								default:
									// handle value and operators here
									push(type, tok);
									break;
							}
							state = EvalState.Process;
							break;
						}
					// walk the rest of the expression, value by value
					case EvalState.Process:
						{
							TokType type;
							// handle all tokens
							type = NextTok(strExpression, ref index, ref tok);
							switch (type)
							{
								case TokType.Operator:
									// unary negative and repeated binary operators
									if (tok == "+" || tok == "-")
									{
										// A '+' followed by a sign takes the new sign, so '+-'
										// becomes '-'.
										if (TokStack[top] == TokType.Operator &&
											strTokStack[top] == "+")
										{
											// if unary positive become unary negative
											replaceTop(type, tok);
											break;
										}
									}
									// if separated binary is igonred
									if (tok == "+" || tok == "-")
									{
										// A '-' followed by '-' becomes '+', and '-+' stays '-',
										// so 3--2 gives 5.
										if (TokStack[top] == TokType.Operator &&
											strTokStack[top] == "-")
										{
											// if unary negative of negative makes positive
											if (tok == "-")
											{
												replaceTop(type, "+");
											}
											break;
										}
									}

									// fail to find double operator unary
									push(type, tok);
									break;

								case TokType.Number:
									if (top >= 0)
									{
										if (TokStack[top] == TokType.Operator)
										{   // unary operators
											if (strTokStack[top] == "-" || strTokStack[top] == "+")
											{   //top[op] becomes bottom[num]
												// A sign at the start or after another operator, '('
												// or a function label becomes part of the number:
												// for 5*-2 the stack holds 5,*,-2.
												if (top == 0)
												{
													replaceTop(TokType.Number,
														eval(0, strTokStack[top], double.Parse(tok)).ToString());
												}
												else if (TokStack[top - 1] != TokType.Number)
												{
													replaceTop(TokType.Number,
														eval(0, strTokStack[top], double.Parse(tok)).ToString());
												}
												else
												{
													// After a number or a group the sign stays a binary
													// operator.
													push(type,tok); //EVAL_CALCED_UNARY_PLUS_MIN
												}
											}
											else
											{
												push(type, tok); //EVAL_UNARY_OP_PLUS_MIN
											}
										}
										else
										{
											push(type, tok);      //EVAL_MATH_OPERATOR_NOT_IN_PLACE
										}
									}
									else
									{
										push(type, tok);          //EVAL_FIRST_CHAR_NOT_OPERATOR
									}
									break;

								case TokType.Paren:
									// handle nests and close
									if (tok == "(")
									{   //level up and push
										parenLevel++;
										push(type, tok);
									}
									else
									{   // displacement and display out the values in the paren
										//go back to find (, reduce and collapse the stack to a value
										tokVal = digest(true);
										// Overwrite the '(' or function token that digest left on
										// top with the group's value.
										replaceTop(TokType.Number, tokVal.ToString());
										parenLevel--;
										// A sign after a binary operator folds into the group's value
										// as it does into a number, so 2*-(3) gives -6.
										if (top >= 2 && TokStack[top - 2] == TokType.Operator &&
											(strTokStack[top - 1] == "-" || strTokStack[top - 1] == "+"))
										{
											tokVal = eval(0, strTokStack[top - 1], tokVal);
											pop(top, 1);
											replaceTop(TokType.Number, tokVal.ToString());
										}
									}
									break;

								case TokType.Variable:
									// a variable's value is a Number, sign handling included
									type = TokType.Number;
									tok = LookupVariable(tok).ToString();
									goto case TokType.Number;

								case TokType.Function:
									parenLevel++;
									push(type, tok);
									break;

								case TokType.End:
									// fall thru to common ending at bottom of method
									tokVal = digest(false);

									// '(' and function tokens raise parenLevel and their ')'
									// lowers it, so a positive count is an unclosed group.
									if (parenLevel > 0)
									{
										throw new EvalException( Translate( 10, "unmatched '('" ) );
									}

									state = EvalState.Done;
									break;
							}
							break;
						}
					case EvalState.Done:
						break;
				}
			}
			return tokVal;
		}

		/// <summary>
		/// assembles the next token to decipher
		/// </summary>
		/// <param name="strExp">arg: empression to search</param>
		/// <param name="index">return: character index in supplied expression</param>
		/// <param name="tok">required: string buffer for returned token</param>
		/// <returns>type of the assembled token</returns>
		private TokType NextTok(string strExp, ref int index, ref string tok)
		{
			// The separator comes from the current culture, which double.Parse uses too, and only
			// its first character is used.
			char Dec = DecimalSeparator()[0];
			TokType tt = TokType.End;
			tok = "";

			while (index < strExp.Length)
			{
				char c = strExp[index];
				switch (tt)
				{
					case TokType.End:
						//initialize token
						if (c >= '0' && c <= '9' || c == Dec)
						{
							tok += c;
							tt = TokType.Number;
						}
						else if (c == '+' || c == '-' || c == '*' || c == '/' || c == '^')
						{
							tok += c;
							tt = TokType.Operator;
						}
						else if (c == '(' || c == ')')
						{
							tok += c;
							tt = TokType.Paren;
						}
						else if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z'))
						{
							tok += c;
							tt = TokType.Variable;
						}
						else if( c != ' ' )
						{
							tt = TokType.Error;
							throw new EvalException( Translate( 11, "Unexpected character '%1' at index  '%2'" ).Replace("%1", c.ToString()).Replace("%2", index.ToString()));
						}
						break;
					case TokType.Number:
						if (c >= '0' && c <= '9' || c == Dec)
						{
							tok += c;
						}
						else
						{
							// Return without advancing, so the next call starts at the character
							// that ended this token.
							return tt;
						}
						break;
					case TokType.Operator:
						// Operators and parens are one character long, and index already points
						// past it.
						return tt;
					case TokType.Paren:
						return tt;
					case TokType.Error:
						return tt;
					case TokType.Variable:
						if( (c >= 'a' && c <= 'z') || 
							(c >= 'A' && c <= 'Z') || 
							(c >= '0' && c <= '9'))
						{
							tok += c;
						}
						else if (c == '(')
						{
							tok += c;
							tt = TokType.Function;
						}
						else
						{
							return tt;
						}
						break;
					case TokType.Function:
						return tt;
				}
				index++;
			}
			return tt;
		}

		/// <summary>
		/// CSharp is very forgiving
		/// </summary>
		/// <returns>current separator to use</returns>
		private string DecimalSeparator()
		{
			return CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
		}
	}
	#endregion

	#region EvalException
    /// <summary>
    /// Standalone exception object for ANSI evaluation
    /// </summary>
	[Serializable]
	[Guid(EvalException.ClassId)]
	[ComVisible(true)]
	public class EvalException : Exception
	{
		internal const string ClassId = "9B10DBF4-78AC-4FD4-A7EB-31F5EB6966B9";

        /// <summary>
        /// default constructor
        /// </summary>
		public EvalException()
		{
		}
        /// <summary>
        /// som useful constructor
        /// </summary>
        /// <param name="message">reason exception thrown</param>
		public EvalException(string message)
			: base(message)
		{
		}
        /// <summary>
        /// additional constructor
        /// </summary>
        /// <param name="message">explanation for exception</param>
        /// <param name="inner">containing or originatiing exception here</param>
		public EvalException(string message, Exception inner)
			: base(message, inner)
		{
		}
        /// <summary>
        /// derived classes deal with serialization
        /// </summary>
        /// <param name="info">serialized data</param>
        /// <param name="context">serialized context of evaluation</param>
		protected EvalException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
	#endregion

}
