/*
 * Small extensions: ForEach runs an action over any sequence, IsNotNullAndNotDbNull screens values
 * read from a database, and both GetPropertyName overloads turn a lambda that reads a member into
 * that member's name through GetMemberName.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Zentevik.GALNENIA.SpeechExec.Core.Extensions
{
    public static class ObjectExtension
    {
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (T item in items)
                action(item);
        }

        /// <summary>True when the value is neither null nor a database null.</summary>
        public static bool IsNotNullAndNotDbNull(this object value)
        {
            return value != null && !(value is DBNull);
        }

        /// <summary>The name of the property that the expression reads, e.g. x => x.Name gives "Name".</summary>
        public static string GetPropertyName<T, TProperty>(this Expression<Func<T, TProperty>> propertyExpression)
        {
            return GetMemberName(propertyExpression.Body);
        }

        /// <summary>
        /// The instance is never read; it only lets the compiler infer T, as in
        /// obj.GetPropertyName(x =&gt; x.Name).
        /// </summary>
        public static string GetPropertyName<T, TProperty>(this T instance, Expression<Func<T, TProperty>> propertyExpression)
        {
            return GetMemberName(propertyExpression.Body);
        }

        private static string GetMemberName(Expression body)
        {
            // A value-type member read as object, such as x => x.Count in a Func<T, object>,
            // arrives wrapped in a Convert node, and unwrapping it reaches the member access.
            UnaryExpression unary = body as UnaryExpression;
            if (unary != null)
                body = unary.Operand;
            MemberExpression member = body as MemberExpression;
            // A call or constant, such as x => x.ToString(), is not a member access and throws.
            if (member == null)
                throw new ArgumentException("The expression must read a property or field.", "propertyExpression");
            return member.Member.Name;
        }
    }
}
