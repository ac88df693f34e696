/*
 * Reads and writes a property or field named by a lambda. GetMember checks the lambda's body and
 * pulls out the member. For<T>().From gives an accessor that reads and writes any instance passed
 * to it. ObjectLess and Dynamic bind the member to the object the lambda captures, evaluated once
 * when the accessor is built. Every write goes through ConvertTo, which changes the value to the
 * member's declared type, nullable and enum types included.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace Telecom.Flowmeter.Infrastructure.Common.StaticReflection
{
    /// <summary>
    /// Builds member accessors from lambda expressions, so a member is named in code
    /// (model => model.Value, () => Value) instead of by a string:
    /// For&lt;T&gt;() for any instance of T, ObjectLess() and Dynamic() for the object the lambda
    /// captures.
    /// </summary>
    public static class Accessor
    {
        public static ForType<TObject> For<TObject>() => new ForType<TObject>();

        public static ObjectLessFactory ObjectLess() => new ObjectLessFactory();

        public static DynamicFactory Dynamic() => new DynamicFactory();

        public sealed class ForType<TObject>
        {
            internal ForType() { }

            /// <summary>
            /// Only the body's last member is kept. Get and Set then act on whatever instance is
            /// passed to them.
            /// </summary>
            public IAccessor From<TProperty>(Expression<Func<TObject, TProperty>> member)
                => new MemberAccessor(GetMember(member.Body));
        }

        public sealed class ObjectLessFactory
        {
            internal ObjectLessFactory() { }

            public IAccessor<T> From<T>(Expression<Func<T>> member)
            {
                var bound = BoundMember.Create(member);
                // This is a typed wrapper over BoundMember, so binding and conversion are the same
                // as Dynamic().
                return new TypedBoundAccessor<T>(bound);
            }
        }

        public sealed class DynamicFactory
        {
            internal DynamicFactory() { }

            public IDynamicAccessor From<T>(Expression<Func<T>> member) => BoundMember.Create(member);
        }

        internal static MemberInfo GetMember(Expression body)
        {
            // A value-type member returned as object comes wrapped in a Convert node.
            if (body is UnaryExpression unary && unary.NodeType == ExpressionType.Convert)
                body = unary.Operand;

            // Method calls, indexers, constants and other expressions fail here with
            // ArgumentException.
            if (body is MemberExpression memberExpression &&
                (memberExpression.Member is PropertyInfo || memberExpression.Member is FieldInfo))
                return memberExpression.Member;

            throw new ArgumentException($"Expression '{body}' does not name a property or a field.");
        }

        internal static Type GetMemberType(MemberInfo member)
            => member is PropertyInfo property ? property.PropertyType : ((FieldInfo)member).FieldType;

        internal static object GetValue(MemberInfo member, object instance)
            => member is PropertyInfo property ? property.GetValue(instance) : ((FieldInfo)member).GetValue(instance);

        internal static void SetValue(MemberInfo member, object instance, object value)
        {
            if (member is PropertyInfo property)
                property.SetValue(instance, value);
            else
                ((FieldInfo)member).SetValue(instance, value);
        }

        /// <summary>
        /// Null, or a value already of the type, passes unchanged. Otherwise a nullable type is
        /// reduced to its underlying type. For example, int 3 into a byte? member becomes byte 3,
        /// and int 2 into an enum member becomes the enum value 2. ChangeType without a provider
        /// parses strings by the current culture.
        /// </summary>
        internal static object ConvertTo(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
                return value;

            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (target.IsEnum)
                return Enum.ToObject(target, value);

            return Convert.ChangeType(value, target);
        }

        private sealed class MemberAccessor : IAccessor
        {
            private readonly MemberInfo _member;

            public MemberAccessor(MemberInfo member)
            {
                _member = member;
            }

            public string Name => _member.Name;

            public Type Type => GetMemberType(_member);

            public object Get(object instance) => GetValue(_member, instance);

            /// <summary>
            /// The value is converted to the member's declared type first, so a boxed int can be
            /// written to a byte property.
            /// </summary>
            public void Set(object instance, object value) => SetValue(_member, instance, ConvertTo(value, Type));
        }

        private sealed class BoundMember : IDynamicAccessor
        {
            private readonly MemberInfo _member;
            private readonly object _target;

            private BoundMember(MemberInfo member, object target)
            {
                _member = member;
                _target = target;
            }

            /// <summary>
            /// The object that owns the member is evaluated once, when the accessor is built
            /// (for () => this.Value that is the current instance).
            /// </summary>
            public static BoundMember Create(LambdaExpression lambda)
            {
                var member = GetMember(lambda.Body);
                // GetMember has already checked that the body, once a Convert is removed, is a
                // member expression, so this cast holds.
                var body = lambda.Body is UnaryExpression unary ? unary.Operand : lambda.Body;
                var ownerExpression = ((MemberExpression)body).Expression;
                // For a static member the owner expression is null, and reflection reads the
                // static member with a null target. Otherwise the owner is evaluated once, here.
                // For () => _vm.Value, the accessor keeps the object _vm held at that moment, even
                // if _vm is later replaced.
                var owner = ownerExpression == null ? null : Expression.Lambda(ownerExpression).Compile().DynamicInvoke();
                return new BoundMember(member, owner);
            }

            public string Name => _member.Name;

            public Type Type => GetMemberType(_member);

            public object Get() => GetValue(_member, _target);

            public void Set(object value) => SetValue(_member, _target, ConvertTo(value, Type));
        }

        private sealed class TypedBoundAccessor<T> : IAccessor<T>
        {
            private readonly BoundMember _bound;

            public TypedBoundAccessor(BoundMember bound)
            {
                _bound = bound;
            }

            public string Name => _bound.Name;

            /// <summary>
            /// The stored value is cast to T. A member whose value is not a T makes Get throw
            /// InvalidCastException.
            /// </summary>
            public T Get() => (T)_bound.Get();

            public void Set(T value) => _bound.Set(value);
        }
    }
}
