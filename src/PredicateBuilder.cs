/*
 * Builds LINQ predicates at run time: True and False give starting lambdas, and Or and And join
 * two lambdas into one that keeps the first lambda's parameter.
 */
namespace TagFlo
{
    using System;
    using System.Linq;
    using System.Linq.Expressions;

    public static class PredicateBuilder
    {
        public static Expression<Func<T, bool>> True<T>()
        {
            // Starting value for chains of And, since true AND p equals p.
            return f => true;
        }

        public static Expression<Func<T, bool>> False<T>()
        {
            // Starting value for chains of Or, since false OR p equals p.
            return f => false;
        }

        public static Expression<Func<T, bool>> Or<T>(this Expression<Func<T, bool>> expr1, Expression<Func<T, bool>> expr2)
        {
            // Invoking expr2 on expr1's parameter binds both bodies to that one parameter.
            InvocationExpression invokedExpr = Expression.Invoke(expr2, expr1.Parameters.Cast<Expression>());
            // On bool operands Expression.Or does not short-circuit, so both sides are evaluated.
            return Expression.Lambda<Func<T, bool>>(Expression.Or(expr1.Body, invokedExpr), expr1.Parameters);
        }

        public static Expression<Func<T, bool>> And<T>(this Expression<Func<T, bool>> expr1, Expression<Func<T, bool>> expr2)
        {
            InvocationExpression invokedExpr = Expression.Invoke(expr2, expr1.Parameters.Cast<Expression>());
            return Expression.Lambda<Func<T, bool>>(Expression.And(expr1.Body, invokedExpr), expr1.Parameters);
        }
    }
}
