// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections;
using System.Collections.Generic;

namespace NXOpen
{
    /// <summary>The expressions of a part, found by name.</summary>
    public partial class ExpressionCollection : TaggedObjectCollection, IEnumerable<Expression>
    {
        private readonly List<Expression> expressions = new List<Expression>();

        internal ExpressionCollection(BasePart owner) { Owner = owner; }

        public BasePart Owner { get; }

        /// <summary>Makes an expression from "name=right hand side".</summary>
        public Expression CreateExpression(string type, string equation)
        {
            int eq = equation.IndexOf('=');
            string name = eq < 0 ? equation.Trim() : equation.Substring(0, eq).Trim();
            if (expressions.Exists(e => e.Name == name)) throw new NXException("Expression " + name + " already exists", 1050017);
            Expression expression = new Expression { OwningPart = Owner, Type = type };
            expression.SetName(name);
            expression.RightHandSide = eq < 0 ? string.Empty : equation.Substring(eq + 1).Trim();
            expressions.Add(expression);
            return expression;
        }

        public Expression CreateSystemExpression(string type, string equation) { return CreateExpression(type, equation); }

        /// <summary>The expression of that name, or null when the part has none.</summary>
        public Expression FindObject(string name) { return expressions.Find(e => e.Name == name); }

        public void Delete(Expression expression)
        {
            expressions.Remove(expression);
            Utilities.NXObjectManager.Unregister(expression.Tag);
        }

        public void EditWithUnits(Expression expression, Unit units, string rightHandSide) { expression.RightHandSide = rightHandSide; }

        public Expression[] ToArray() { return expressions.ToArray(); }

        /// <summary>Walks a copy, so expressions may be deleted while walking.</summary>
        public IEnumerator<Expression> GetEnumerator() { return new List<Expression>(expressions).GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
