using System;
using System.Reflection.Emit;

namespace PELMEDEX.Reflection
{
    /// <summary>Creates a new instance; the arguments are unused by default-constructor instantiators.</summary>
    public delegate object Instantiator(object[] args);

    /// <summary>Compiles fast creation delegates with dynamic methods.</summary>
    public static class DynamicMethodCompiler
    {
        /// <summary>Compiles a call of the type's default constructor.</summary>
        public static Instantiator NewInstantiator(Type type)
        {
            DynamicMethod method = new DynamicMethod("New" + type.Name, typeof(object), new[] { typeof(object[]) }, type, true);
            ILGenerator il = method.GetILGenerator();
            il.Emit(OpCodes.Newobj, type.GetConstructor(Type.EmptyTypes));
            if (type.IsValueType) il.Emit(OpCodes.Box, type);
            il.Emit(OpCodes.Ret);
            return (Instantiator)method.CreateDelegate(typeof(Instantiator));
        }
    }
}
