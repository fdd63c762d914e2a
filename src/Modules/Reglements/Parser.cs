/*
 * Evaluates boolean rule expressions with NCalc. getParameters turns per-key counts into named
 * variables with L_, C_ and S_ prefixes, plus NB_JOUEURS and A_DOMICILE. eval runs an expression
 * against them, resolving unknown prefixed names to 0 and AGE_ names to counts taken from a list
 * of ages.
 */
using System.Linq;
using NCalc;
using System.Text.RegularExpressions;

namespace Basket2.Modules.Reglements
{
    public static class Parser
    {
        public static System.Collections.Generic.Dictionary<string, object> getParameters(
            System.Collections.Generic.Dictionary<string, int> licences,
            System.Collections.Generic.Dictionary<string, int> colors,
            System.Collections.Generic.Dictionary<string, int> surclassements,
            int nbJoueur,
            bool aDomicile)
        {

            System.Collections.Generic.Dictionary<string, object> parameters = new System.Collections.Generic.Dictionary<string, object>();
            // Keys are upper-cased because eval upper-cases the whole expression. Keys that differ
            // only by case collapse into one entry, and the last one written wins; for example,
            // licence 'jc' with count 2 becomes L_JC = 2.
            foreach (System.Collections.Generic.KeyValuePair<string, int> x in licences)
            {
                parameters["L_" + x.Key.ToUpperInvariant()] = x.Value;
            }

            foreach (System.Collections.Generic.KeyValuePair<string, int> x in colors)
            {
                parameters["C_" + x.Key.ToUpperInvariant()] = x.Value;
            }

            foreach (System.Collections.Generic.KeyValuePair<string, int> x in surclassements)
            {
                parameters["S_" + x.Key.ToUpperInvariant()] = x.Value;
            }

            parameters["NB_JOUEURS"] = nbJoueur;
            parameters["A_DOMICILE"] = aDomicile;

            return parameters;
        }

        public static bool eval(
            string expression,
            System.Collections.Generic.Dictionary<string, object> parameters,
            System.Collections.Generic.List<int> ages)
        {
            // Upper-casing makes names in the expression match the upper-cased parameter keys,
            // however the rule was written.
            Expression e = new Expression(expression.ToUpperInvariant());
            e.Parameters = parameters;

            // NCalc calls this only for names that are absent from parameters; it supplies
            // defaults and computed age counts.
            e.EvaluateParameter += delegate (string name, ParameterArgs paramArgs)
            {
                // Colour counts (C_) that are missing from the dictionary also default to 0, like
                // the two prefixes named in the comment.
                if (Regex.Match(name, @"^(S|C|L)_([A-Z0-9]+)$").Success)
                {
                    // par defaut les surclassements et les licences non trouvées dans le
                    // dictionnaire des paramètres sont à 0
                    paramArgs.Result = 0;
                    return;
                }

                var m = System.Text.RegularExpressions.Regex.Match(name, @"^AGE_(SUP|INF|ESUP|EINF)_([0-9]+)$");
                if (m.Success)
                {
                    // The trailing number is an age threshold. With ages 15, 17 and 18, AGE_SUP_17
                    // gives 1, AGE_ESUP_17 gives 2 and AGE_INF_17 gives 1. A number too large for
                    // int makes int.Parse throw.
                    int age = int.Parse(m.Groups[2].Value);
                    switch (m.Groups[1].Value)
                    {
                        case "SUP":
                            paramArgs.Result = ages.Count(v => v > age);
                            break;
                        case "INF":
                            paramArgs.Result = ages.Count(v => v < age);
                            break;
                        case "ESUP":
                            paramArgs.Result = ages.Count(v => v >= age);
                            break;
                        case "EINF":
                            paramArgs.Result = ages.Count(v => v <= age);
                            break;
                    }
                }
            };

            object res = e.Evaluate();
            // A rule must evaluate to a bool; a numeric or string result throws
            // InvalidProgramException.
            if (res.GetType() != typeof(bool))
            {
                throw new System.InvalidProgramException();
            }

            return (bool)res;
        }
    }
}
