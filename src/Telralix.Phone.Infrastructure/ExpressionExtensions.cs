/*
 * Provides an expression helper that returns the name of the member a parameterless lambda refers
 * to, such as a property.
 */
namespace Telralix.Phone.Infrastructure
{
    using System;
    using System.Linq.Expressions;

    internal static class Extensions
    {
        public static string GetMemberName<T>(this Expression<Func<T>> expression)
        {
            // A Convert node, as made when a value-type member is boxed to object, is unwrapped
            // first so its operand's member is read.
            var me = ((expression.Body is UnaryExpression) ? ((UnaryExpression)expression.Body).Operand : expression.Body) as MemberExpression;

            return me.Member.Name;
        }
    }
}
