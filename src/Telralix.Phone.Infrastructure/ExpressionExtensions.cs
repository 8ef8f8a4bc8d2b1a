namespace Telralix.Phone.Infrastructure
{
    using System;
    using System.Linq.Expressions;

    internal static class Extensions
    {
        public static string GetMemberName<T>(this Expression<Func<T>> expression)
        {
            var le = (LambdaExpression)expression;

            var me = ((le.Body is UnaryExpression) ? ((UnaryExpression)le.Body).Operand : le.Body) as MemberExpression;

            return me.Member.Name;
        }
    }
}
