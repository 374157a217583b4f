using System;
using System.Collections;

namespace EvbeTor.ReusableCode.Expressions
{

	/// <summary> 
	/// MathExpression class calculates the result value of a String containing 
	/// a simple arithmetic expression. 
	/// This MathExpression class can handle addition, subtraction, multiplication, 
	/// division and remainder operations on numbers. Variable symbols are handled if passed 
	/// in the variables hashtable. 
	/// Because of simplicity all operands are evaluated in order of input and there is 
	/// no operator precedence. So a String "2+3*5" gives the result 25 and not 17. 
	/// You should write "2+(3*5)" to get 17. 
	/// An example: 
	/// <pre> 
	/// Hashtable vars = new Hashtable(); 
	/// vars.Add ("value", "7.3"); 
	/// decimal res = MathExpression.Evaluate ("(1.2 * 5 + value) * 4", vars); 
	/// // res is 53.2 
	/// </pre>
	/// </summary> 
	public class MathExpression
	{
		/// <summary>
		/// Shared with nested instances; looked up only when a letter name appears, so it may be
		/// null for expressions without names.
		/// </summary>
		private Hashtable m_variables;
		private	String m_expression;
		/// <summary>
		/// Zero for the top level and one more per open bracket; a nonzero depth at end of input
		/// means a '(' was never closed.
		/// </summary>
		private	int m_depth;

		/// <summary> 
		/// Calculates the specified String expression and returns the result. 
		/// If the variables table is filled it uses the variables to calculate. 
		/// Otherwise it simply calculates value of the expression. 
		/// </summary> 
		/// <param name="String with math expression which result is calculated">expression</param> 
		/// <param name="Hashtable with variables in expression">variables</param> 
		/// <returns>Result of the expression</returns>
		public static decimal Evaluate(string expression, Hashtable variables) {
			// Initialize expression counting variable
			int pos = 0;

			// Evaluate the expression and return result
			return new MathExpression(variables, 0).Evaluate(expression, ref pos);
		}

		/// <param name="Hashtable with variables in expression">variables</param>
		/// <param name="current depth in evaluation">depth</param>
		private MathExpression(Hashtable variables, int depth) {
			// Initialize depth count
			m_depth = depth;

			// Initialize variables
			m_variables = variables;
		}

		/// <summary> 
		/// Main brain. The evaluation is done here, called recursively for 
		/// parts enclosed by "(" and ")". 
		/// </summary> 
		/// <param name="String with math expression">expression</param> 
		/// <param name="Position counting variable for current evaluation">loc</param>
		/// <returns>Result of current depth evaluation</returns>
		private decimal Evaluate(string expression, ref int loc) {

			// Initialize expression
			m_expression = expression;

			// Initialize holder variables
			decimal leftOperand = 0;
			// Starting with '+' on a zero left operand makes the first operand become the running
			// value.
			char lastOperator = '+';
			// A sign applies only to the next number, name or bracket and is then reset to 1.
			decimal sign = 1;

			// Loop through String
			while (loc < expression.Length) {
				char curChar = expression[loc];

				// A nested instance continues on the same position counter, so on return loc is
				// past the matching ')'.
				if (curChar == '(') {
					// Upcoming expression enclosed in brackets
					
					// Increment position
					loc ++;

					// Evaluate enclosed expression and apply operator
					leftOperand = ApplyOperator(leftOperand, lastOperator, 
						sign * new MathExpression(m_variables, m_depth + 1).Evaluate(expression, ref loc));
					
					// Reset sign in case a sign precedes bracketst
					sign = 1;

					// Position is already past the closing bracket
					continue;
				} else if (curChar == ')') {
					// Current expression done
					
					// Increment position
					loc ++;
					
					// Return final result
					return leftOperand;
				} else if (curChar=='+' || curChar=='*' || curChar=='/' || curChar=='%') {
					// Operator found
					
					// Save it
					lastOperator = curChar;
				} else if (curChar == '-') {
					// Minus can be either a sign or an operator
					// Remember that 'EXPRESSION -VALUE' is allowed
					
					// Check if it is the last item in the expression (invalid)
					if (loc + 1 >= expression.Length) {
						// Throw illegal expression error
						throw new ArgumentException("Illegal expression " + m_expression);
					}

					// Check if the next item is whitespace prompting the '-' to be an operator
					if (Char.IsWhiteSpace(expression[loc + 1])) {
						// It's an operator
						lastOperator = curChar;						
					} else {
						// It's a sign
						sign = -1;
					}
				} else if (curChar == '.' || Char.IsDigit(curChar)) {
					// Do we have a number (can be decimal in format '2.35')?
					
					int startPos = loc;

					// Read all consecutive digits and '.'
					bool hasDot = false;
					// Digits and at most one '.' form a number; a second '.' throws, and a lone
					// "." throws in Decimal.Parse.
					while (loc < expression.Length) {
						if (expression[loc] == '.') { 
							// Check if we already had have '.' meaning illegal expression
							if (hasDot) {
								// Throw illegal expression error
								throw new ArgumentException("Illegal expression " + m_expression);
							} 
								
							// Remember for checking if it's legal number
							hasDot = true;

						} else if (!Char.IsDigit(expression[loc])) {
							// Any other character means end of number
							break;
						}

						// Increment position
						loc ++;
					}

					// Parsed with the current culture, so a comma decimal culture may reject
					// "2.35".
					string numberBuffer = expression.Substring(startPos, loc - startPos);

					// Apply operator and set left operand to new number
					leftOperand = ApplyOperator(leftOperand, lastOperator, sign * Decimal.Parse(numberBuffer));
					
					// reset sign
					sign = 1;

					// Position is already past the number
					continue;
				} else if (Char.IsLetter(curChar)) {
					// Do we have a variable name?
					int startPos = loc;

					// Names hold letters only; "x1" reads as name "x" followed by number 1, with
					// no operator between, so 1 replaces x under the last operator.
					while (loc < expression.Length) {
						if (!Char.IsLetter(expression[loc])) {
							// Any other character means end of name
							break;
						}

						// Increment position
						loc ++;
					}

					String var = expression.Substring(startPos, loc - startPos);
					// Lookup uses the table's own key comparison; missing names throw rather than
					// count as zero.
					if (!m_variables.ContainsKey(var)) {
						// Throw illegal expression error
						throw new ArgumentException("Unknown variable " + var);
					}

					decimal varValue = 0;
					
					try {
						// Values may be any object whose string form parses as a decimal.
						varValue = Decimal.Parse(m_variables[var].ToString());
					} catch ( Exception ) {
						// Throw illegal expression error
						throw new ArgumentException("Illegal variable value " + m_variables[var] + " for " + var);
					}

					// Calculate with variable
					leftOperand = ApplyOperator(leftOperand, lastOperator, sign * varValue);
					
					// Reset sign
					sign = 1;

					// Position is already past the name
					continue;
				} else if (!Char.IsWhiteSpace(curChar)) {
					// Throw illegal expression error
					throw new ArgumentException("Illegal expression " + m_expression);
				}

				// Increment counter
				loc ++;
			}

			// Check if we are in the correct depth. This handles errors like extra '('
			if ( m_depth == 0 ) {
				// A ')' at depth zero also returns early here, so text after an extra ')' is
				// ignored; "1)+5" gives 1.
				return leftOperand;
			} else {
				// Throw illegal expression error
				throw new ArgumentException("Illegal expression " + m_expression);
			}
			
		}

		/// <summary> 
		/// Calculates an expression like first + second 
		/// </summary> 
		/// <param name="First operand">first</param> 
		/// <param name="Operand operator">oper</param> 
		/// <param name="Second operand">second</param>
		/// <returns>Result of calculation</returns>
		private decimal ApplyOperator(decimal first, char oper, decimal second) {
			// Each operator applies to the running result only, so "2+3*5" is (2+3)*5 = 25.
			switch (oper) {
				case '+':
					return first + second;
				case '-':
					return first - second;
				case '*':
					return first * second;
				case '/':
					// Division or remainder by zero throws DivideByZeroException, not
					// ArgumentException.
					return first / second;
				case '%':
					return first % second;
				default:
					throw new ArgumentException("Illegal expression " + m_expression);
			}
		}
	}
}
