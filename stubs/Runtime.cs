// Stand-in for the Boo runtime (Boo.Lang.Runtime) and the UnityScript runtime (UnityScript.Lang)
// that the converted scripts call: members, methods and operators reached by name through reflection,
// and UnityScript's growable Array.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic;

        static MemberInfo Member(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var flags = Any | BindingFlags.Instance | BindingFlags.DeclaredOnly;
                var member = (MemberInfo)t.GetField(name, flags) ?? t.GetProperty(name, flags);
                if (member != null)
                    return member;
            }
            throw new MissingMemberException(type.Name, name);
        }

        internal static object GetProperty(object target, string name)
        {
            var member = Member(target.GetType(), name);
            return member is FieldInfo field ? field.GetValue(target) : ((PropertyInfo)member).GetValue(target);
        }

        /// <summary>
        /// A number is converted to the member's type, so a float may be set into an int.
        /// </summary>
        public static object SetProperty(object target, string name, object value)
        {
            var member = Member(target.GetType(), name);
            var type = member is FieldInfo f ? f.FieldType : ((PropertyInfo)member).PropertyType;
            var converted = value is IConvertible && type.IsPrimitive ? Convert.ChangeType(value, type) : value;
            if (member is FieldInfo field)
                field.SetValue(target, converted);
            else
                ((PropertyInfo)member).SetValue(target, converted);
            return value;
        }

        public static object GetSlice(object target, string name, object[] args)
        {
            return ((IList)GetProperty(target, name))[Convert.ToInt32(args[0])];
        }

        /// <summary>
        /// Calls the first method of that name whose parameters take the arguments; a target that is
        /// a Type gets a static call, and a params array is filled from the remaining arguments.
        /// </summary>
        internal static object Invoke(object target, string name, object[] args)
        {
            var type = target as Type ?? target.GetType();
            var flags = Any | BindingFlags.FlattenHierarchy | (target is Type ? BindingFlags.Static : BindingFlags.Instance);
            foreach (var method in type.GetMethods(flags).Where(m => m.Name == name && !m.IsGenericMethodDefinition))
            {
                var call = Fit(method.GetParameters(), args);
                if (call != null)
                    return method.Invoke(target is Type ? null : target, call);
            }
            throw new MissingMethodException(type.Name, name);
        }

        static object[] Fit(ParameterInfo[] parameters, object[] args)
        {
            bool isParams = parameters.Length > 0 && parameters[^1].IsDefined(typeof(ParamArrayAttribute));
            int fixedCount = isParams ? parameters.Length - 1 : parameters.Length;
            if (args.Length < fixedCount || (!isParams && args.Length > fixedCount))
                return null;
            var call = new object[parameters.Length];
            for (int i = 0; i < fixedCount; i++)
            {
                if (args[i] != null && !parameters[i].ParameterType.IsInstanceOfType(args[i]))
                    return null;
                call[i] = args[i];
            }
            if (isParams)
            {
                var elementType = parameters[^1].ParameterType.GetElementType();
                var rest = System.Array.CreateInstance(elementType, args.Length - fixedCount);
                for (int i = fixedCount; i < args.Length; i++)
                {
                    if (args[i] != null && !elementType.IsInstanceOfType(args[i]))
                        return null;
                    rest.SetValue(args[i], i - fixedCount);
                }
                call[^1] = rest;
            }
            return call;
        }

        /// <summary>
        /// Engine objects compare as the engine does, so a destroyed one equals null.
        /// </summary>
        public static bool EqualityOperator(object a, object b)
        {
            if (a is UnityEngine.Object || b is UnityEngine.Object)
                return (a as UnityEngine.Object) == (b as UnityEngine.Object);
            return Equals(a, b);
        }

        public static bool ToBool(object value)
        {
            switch (value)
            {
                case null: return false;
                case bool b: return b;
                case UnityEngine.Object o: return o;
                case string s: return s.Length > 0;
                case IConvertible number: return number.ToDouble(null) != 0;
                default: return true;
            }
        }

        /// <summary>
        /// Operators on boxed numbers; the result is an int for two ints, else a double if either is
        /// one, else a float.
        /// </summary>
        public static object InvokeBinaryOperator(string name, object a, object b)
        {
            double x = Convert.ToDouble(a), y = Convert.ToDouble(b);
            switch (name)
            {
                case "op_LessThan": return x < y;
                case "op_LessThanOrEqual": return x <= y;
                case "op_GreaterThan": return x > y;
                case "op_GreaterThanOrEqual": return x >= y;
                case "op_Equality": return x == y;
            }
            double r = name switch
            {
                "op_Addition" => x + y,
                "op_Subtraction" => x - y,
                "op_Multiply" => x * y,
                "op_Division" => x / y,
                _ => throw new NotSupportedException(name)
            };
            if (a is int && b is int)
                return (int)r;
            return a is double || b is double ? r : (object)(float)r;
        }

        public static string op_Addition(string a, object b)
        {
            return a + b;
        }

        public static int UnboxInt32(object value)
        {
            return Convert.ToInt32(value);
        }

        public static float UnboxSingle(object value)
        {
            return Convert.ToSingle(value);
        }
    }
}

namespace UnityScript.Lang
{
    using Boo.Lang.Runtime;

    public class Array : List<object>
    {
        public Array(params object[] items) : base(items) { }

        public Array(IEnumerable items) : base(items.Cast<object>()) { }

        public int length => Count;

        public void Push(object item)
        {
            Add(item);
        }
    }

    public static class UnityRuntimeServices
    {
        public static object Invoke(object target, string name, object[] args, Type scriptBaseType)
        {
            return RuntimeServices.Invoke(target, name, args);
        }

        public static object GetProperty(object target, string name)
        {
            return RuntimeServices.GetProperty(target, name);
        }

        public static IEnumerator GetEnumerator(object value)
        {
            return ((IEnumerable)value).GetEnumerator();
        }
    }
}
