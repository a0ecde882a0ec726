// Stand-in for Ninject 1.x (Ninject.Core.dll, not served by any registry): a small container that really builds the
// bound classes (constructor injection, singletons, constants, factory methods, providers, conditions, modules).
// Only the members the PELMEDEX client calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Ninject.Conditions;
using Ninject.Core.Activation;
using Ninject.Core.Behavior;
using Ninject.Core.Creation;
using Ninject.Core.Parameters;

namespace Ninject.Core
{
    public class ActivationException : Exception
    {
        public ActivationException(string message, Exception inner = null) : base(message, inner) { }
    }

    public class KernelOptions
    {
        public bool ImplicitSelfBinding { get; set; }
    }

    public interface IModule
    {
        IKernel Kernel { get; set; }
        void Load();
    }

    public interface IKernel
    {
        KernelOptions Options { get; }
        void Load(IEnumerable<IModule> modules);
        void AddBinding(Binding binding);
        object Get(Type service);
        object Get(Type service, IParameterCollection parameters);
        T Get<T>();
        T Get<T>(IParameterCollection parameters);
    }

    /// <summary>One binding of a service: how to create it, under which condition, with which behaviour.</summary>
    public class Binding
    {
        internal Type Service;
        internal Func<IContext, object> Create;
        internal ICondition<IContext> Condition;
        /// <summary>
        /// Behaviour comes only from Using in this stub; a Singleton attribute on the bound class,
        /// which Ninject 1.x reads as the default behaviour, is ignored.
        /// </summary>
        internal IBehavior Behavior = new StandardBehavior();

        public Binding Using<TBehavior>() where TBehavior : IBehavior, new()
        {
            Behavior = new TBehavior();
            return this;
        }

        public Binding Only(ICondition<IContext> condition)
        {
            Condition = condition;
            return this;
        }
    }

    public class BindingBuilder<T>
    {
        private readonly IKernel _Kernel;

        internal BindingBuilder(IKernel kernel) { _Kernel = kernel; }

        private Binding Add(Func<IContext, object> create)
        {
            Binding b = new Binding { Service = typeof(T), Create = create };
            _Kernel.AddBinding(b);
            return b;
        }

        public Binding To<TImpl>() where TImpl : T { return Add(c => ((StandardKernel)c.Kernel).Construct(typeof(TImpl), c)); }
        public Binding ToSelf() { return Add(c => ((StandardKernel)c.Kernel).Construct(typeof(T), c)); }
        public Binding ToConstant(object value) { return Add(c => value); }
        public Binding ToFactoryMethod(Func<T> factory) { return Add(c => factory()); }
        public Binding ToProvider(IProvider provider) { return Add(provider.Create); }
    }

    public abstract class StandardModule : IModule
    {
        public IKernel Kernel { get; set; }

        public abstract void Load();

        public BindingBuilder<T> Bind<T>()
        {
            return new BindingBuilder<T>(Kernel);
        }
    }

    public class StandardKernel : IKernel
    {
        private readonly Dictionary<Type, List<Binding>> _Bindings = new Dictionary<Type, List<Binding>>();
        private readonly Dictionary<Type, Binding> _SelfBindings = new Dictionary<Type, Binding>();

        public StandardKernel(params IModule[] modules)
        {
            Options = new KernelOptions();
            Load(modules);
        }

        public KernelOptions Options { get; private set; }

        public void Load(IEnumerable<IModule> modules)
        {
            foreach (IModule module in modules)
            {
                module.Kernel = this;
                module.Load();
            }
        }

        public void AddBinding(Binding binding)
        {
            lock (_Bindings)
            {
                List<Binding> list;
                if (!_Bindings.TryGetValue(binding.Service, out list)) _Bindings[binding.Service] = list = new List<Binding>();
                list.Add(binding);
            }
        }

        public object Get(Type service) { return Get(service, null); }
        public T Get<T>() { return (T)Get(typeof(T), null); }
        public T Get<T>(IParameterCollection parameters) { return (T)Get(typeof(T), parameters); }

        public object Get(Type service, IParameterCollection parameters)
        {
            return ResolveInstance(service, new StandardContext(this, service, parameters ?? new ParameterCollection()), false);
        }

        /// <summary>Conditional bindings that match win over the unconditional one; with none, a concrete class binds to itself.</summary>
        protected virtual object ResolveInstance(Type service, IContext context, bool isEagerActivation)
        {
            Binding binding = FindBinding(service, context);
            if (binding == null) throw new ActivationException("No binding for " + service.FullName);
            return binding.Behavior.Resolve(context, binding.Create);
        }

        private Binding FindBinding(Type service, IContext context)
        {
            lock (_Bindings)
            {
                List<Binding> list;
                if (_Bindings.TryGetValue(service, out list))
                {
                    Binding b = list.FirstOrDefault(x => x.Condition != null && x.Condition.Matches(context))
                                ?? list.FirstOrDefault(x => x.Condition == null);
                    if (b != null) return b;
                }
                if (!Options.ImplicitSelfBinding || !IsSelfBindable(service)) return null;
                Binding self;
                if (!_SelfBindings.TryGetValue(service, out self))
                    _SelfBindings[service] = self = new Binding { Service = service, Create = c => Construct(service, c) };
                return self;
            }
        }

        private static bool IsSelfBindable(Type t)
        {
            return t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters && t != typeof(string);
        }

        private bool CanResolve(Type t, string name, IContext context)
        {
            if (context.Parameters.GetOne<ConstructorArgumentParameter>(name) != null || t == typeof(IKernel)) return true;
            lock (_Bindings)
                return _Bindings.ContainsKey(t) || (Options.ImplicitSelfBinding && IsSelfBindable(t));
        }

        /// <summary>Constructor injection: the public constructor with the most parameters that can all be supplied.</summary>
        internal object Construct(Type type, IContext context)
        {
            // Only constructor injection happens in this stub: properties and methods marked with
            // Ninject's Inject attribute are left unset, unlike Ninject 1.x, which injects them
            // after construction.
            ConstructorInfo ctor = type.GetConstructors()
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault(c => c.GetParameters().All(p => CanResolve(p.ParameterType, p.Name, context)));
            if (ctor == null) throw new ActivationException("No usable constructor for " + type.FullName);
            object[] args = ctor.GetParameters().Select(p =>
            {
                ConstructorArgumentParameter arg = context.Parameters.GetOne<ConstructorArgumentParameter>(p.Name);
                return arg != null ? arg.Value : Get(p.ParameterType, ParameterCollection.Inherit(context.Parameters)); // context variables reach the dependencies
            }).ToArray();
            try
            {
                return ctor.Invoke(args);
            }
            catch (TargetInvocationException e)
            {
                throw new ActivationException("Error activating " + type.FullName, e.InnerException);
            }
        }
    }
}

namespace Ninject.Core.Activation
{
    public interface IContext
    {
        IKernel Kernel { get; }
        Type Service { get; }
        IParameterCollection Parameters { get; }
    }

    public class StandardContext : IContext
    {
        public StandardContext(IKernel kernel, Type service, IParameterCollection parameters)
        {
            Kernel = kernel;
            Service = service;
            Parameters = parameters;
        }

        public IKernel Kernel { get; private set; }
        public Type Service { get; private set; }
        public IParameterCollection Parameters { get; private set; }
    }
}

namespace Ninject.Core.Behavior
{
    public interface IBehavior
    {
        object Resolve(IContext context, Func<IContext, object> create);
    }

    /// <summary>A new instance per request.</summary>
    public class StandardBehavior : IBehavior
    {
        public object Resolve(IContext context, Func<IContext, object> create) { return create(context); }
    }

    /// <summary>One instance per binding, built on the first request.</summary>
    public class SingletonBehavior : IBehavior
    {
        private readonly object _Lock = new object();
        private bool _Created;
        private object _Instance;

        public object Resolve(IContext context, Func<IContext, object> create)
        {
            lock (_Lock)
            {
                if (!_Created)
                {
                    _Instance = create(context);
                    _Created = true;
                }
                return _Instance;
            }
        }
    }
}

namespace Ninject.Core.Creation
{
    public interface IProvider
    {
        object Create(IContext context);
    }

    public abstract class SimpleProvider<T> : IProvider
    {
        public object Create(IContext context) { return CreateInstance(context); }
        protected abstract T CreateInstance(IContext context);
    }
}

namespace Ninject.Core.Parameters
{
    public interface IParameter
    {
        string Name { get; }
        object Value { get; }
    }

    public class ContextVariableParameter : IParameter
    {
        public ContextVariableParameter(string name, object value) { Name = name; Value = value; }
        public string Name { get; private set; }
        public object Value { get; private set; }
    }

    public class ConstructorArgumentParameter : IParameter
    {
        public ConstructorArgumentParameter(string name, object value) { Name = name; Value = value; }
        public string Name { get; private set; }
        public object Value { get; private set; }
    }

    public interface IParameterCollection
    {
        T GetOne<T>(string name) where T : class, IParameter;
    }

    /// <summary>The parameters of one request, built fluently from <see cref="With.Parameters"/>.</summary>
    public class ParameterCollection : IParameterCollection
    {
        private readonly List<IParameter> _Items = new List<IParameter>();

        public T GetOne<T>(string name) where T : class, IParameter
        {
            return _Items.OfType<T>().FirstOrDefault(p => p.Name == name);
        }

        /// <summary>The context variables of a request, handed down to the activations of its dependencies.</summary>
        internal static ParameterCollection Inherit(IParameterCollection parent)
        {
            ParameterCollection c = new ParameterCollection(), p = parent as ParameterCollection;
            if (p != null) c._Items.AddRange(p._Items.OfType<ContextVariableParameter>());
            return c;
        }

        public ParameterCollection ContextVariable(string name, object value)
        {
            _Items.Add(new ContextVariableParameter(name, value));
            return this;
        }

        public ParameterCollection ConstructorArgument(string name, object value)
        {
            _Items.Add(new ConstructorArgumentParameter(name, value));
            return this;
        }

        public ParameterCollection ConstructorArguments(IDictionary arguments)
        {
            if (arguments != null)
                foreach (DictionaryEntry e in arguments) ConstructorArgument((string)e.Key, e.Value);
            return this;
        }
    }

    public static class With
    {
        public static ParameterCollection Parameters { get { return new ParameterCollection(); } }
    }
}

namespace Ninject.Conditions
{
    public interface ICondition<T>
    {
        bool Matches(T value);
    }

    public class Condition<T> : ICondition<T>
    {
        private readonly Func<T, bool> _Test;
        public Condition(Func<T, bool> test) { _Test = test; }
        public bool Matches(T value) { return _Test(value); }
    }

    public static class When
    {
        public static ContextConditions Context { get { return new ContextConditions(); } }
    }

    public class ContextConditions
    {
        public ContextVariableCondition Variable(string name) { return new ContextVariableCondition(name); }
    }

    public class ContextVariableCondition
    {
        private readonly string _Name;
        public ContextVariableCondition(string name) { _Name = name; }

        /// <summary>True when the request carries the context variable and it equals <paramref name="value"/>.</summary>
        public ICondition<IContext> EqualTo(object value, IEqualityComparer comparer)
        {
            return new Condition<IContext>(c =>
            {
                ContextVariableParameter p = c.Parameters.GetOne<ContextVariableParameter>(_Name);
                return p != null && p.Value != null && comparer.Equals(p.Value, value);
            });
        }
    }
}
