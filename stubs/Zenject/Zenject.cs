// Stand-in for Zenject (dependency injection for Unity): a small working container with the calls the game
// makes, written from them. Not Zenject's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Zenject
{
    /// <summary>
    /// Only fields take [Inject] in this stub, and Inject below fills only fields; Zenject's
    /// attribute also applies to constructors, methods, properties and parameters, and Zenject
    /// injects all of these.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class InjectAttribute : Attribute { }

    public interface IInitializable { void Initialize(); }

    public interface IFactory<T> { T Create(); }

    /// <summary>
    /// This stub's context is empty, so a method given to FromMethod gets no information. Zenject's
    /// InjectContext carries the container and details of the requested member.
    /// </summary>
    public class InjectContext { }

    internal class Binding
    {
        public List<Type> Contracts;
        public Type Concrete, Target;
        public Func<object> Method;
        public bool Single, Made;
        public object Instance;

        public object Get(DiContainer container)
        {
            if (Made) return Instance;
            var value = Method != null ? Method() : container.Instantiate(Concrete);
            if (Single) { Instance = value; Made = true; }
            return value;
        }
    }

    public class BindInfo<T>
    {
        private readonly Binding _binding;
        private readonly DiContainer _container;

        internal BindInfo(Binding binding, DiContainer container)
        {
            _binding = binding;
            _container = container;
        }

        public BindInfo<T> FromMethod(Func<InjectContext, T> method)
        {
            _binding.Method = () => method(new InjectContext());
            return this;
        }

        public BindInfo<T> FromFactory<TFactory>() where TFactory : IFactory<T>
        {
            _binding.Method = () => ((TFactory)_container.Instantiate(typeof(TFactory))).Create();
            return this;
        }

        public BindInfo<T> AsSingle()
        {
            _binding.Single = true;
            return this;
        }

        public BindInfo<T> WhenInjectedInto<TTarget>()
        {
            _binding.Target = typeof(TTarget);
            return this;
        }
    }

    public class DiContainer
    {
        private readonly List<Binding> _bindings = new List<Binding>();

        public BindInfo<T> Bind<T>() => Add<T>(new[] { typeof(T) });

        public BindInfo<T> BindInterfacesAndSelfTo<T>() => Add<T>(typeof(T).GetInterfaces().Prepend(typeof(T)));

        public BindInfo<T> BindInstance<T>(T instance)
        {
            var info = Add<T>(new[] { typeof(T) });
            _bindings.Last().Instance = instance;
            _bindings.Last().Made = true;
            return info;
        }

        private BindInfo<T> Add<T>(IEnumerable<Type> contracts)
        {
            var binding = new Binding { Contracts = contracts.ToList(), Concrete = typeof(T) };
            _bindings.Add(binding);
            return new BindInfo<T>(binding, this);
        }

        public T Resolve<T>() => (T)Resolve(typeof(T), null);

        public T Instantiate<T>() => (T)Instantiate(typeof(T));

        internal object Instantiate(Type type)
        {
            var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
            var instance = constructor == null
                ? Activator.CreateInstance(type)
                : constructor.Invoke(constructor.GetParameters().Select(p =>
                    TryResolve(p.ParameterType, type, out var value) ? value
                    : p.HasDefaultValue ? p.DefaultValue : Resolve(p.ParameterType, type)).ToArray());
            Inject(instance);
            return instance;
        }

        public void Inject(object target)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (field.IsDefined(typeof(InjectAttribute)))
                        field.SetValue(target, Resolve(field.FieldType, target.GetType()));
        }

        internal List<object> ResolveAll(Type type, Type target) =>
            Matches(type, target).Select(b => b.Get(this)).ToList();

        private object Resolve(Type type, Type target)
        {
            if (TryResolve(type, target, out var value)) return value;
            throw new InvalidOperationException($"Unable to resolve {type} while building {target}");
        }

        private bool TryResolve(Type type, Type target, out object value)
        {
            var matches = Matches(type, target);
            // A binding made for this target goes before the general one, as in Zenject.
            var binding = matches.FirstOrDefault(b => b.Target != null) ?? matches.FirstOrDefault();
            value = type == typeof(DiContainer) ? this : binding?.Get(this);
            if (value == null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                ResolveAll(type.GetGenericArguments()[0], target).ForEach(item => list.Add(item));
                value = list;
            }
            return value != null || binding != null;
        }

        private List<Binding> Matches(Type type, Type target) =>
            _bindings.Where(b => b.Contracts.Contains(type) && (b.Target == null || target != null && b.Target.IsAssignableFrom(target))).ToList();
    }

    public abstract class MonoInstaller : MonoBehaviour
    {
        [Inject] protected DiContainer Container;
        public virtual void InstallBindings() { }
    }

    public abstract class ScriptableObjectInstaller : ScriptableObject
    {
        [Inject] protected DiContainer Container;
        public virtual void InstallBindings() { }
    }

    public abstract class ScriptableObjectInstaller<TDerived> : ScriptableObjectInstaller where TDerived : ScriptableObjectInstaller<TDerived> { }

    /// <summary>
    /// Zenject sets up its ProjectContext and runs its installers itself. Nothing in this stub
    /// calls Install, so bindings exist only after some other code calls it.
    /// </summary>
    public class ProjectContext : MonoBehaviour
    {
        public readonly DiContainer Container = new DiContainer();
        public List<MonoInstaller> Installers = new List<MonoInstaller>();
        public List<ScriptableObjectInstaller> ScriptableObjectInstallers = new List<ScriptableObjectInstaller>();

        // Runs every installer's bindings, then Initialize on every bound IInitializable.
        public void Install()
        {
            foreach (var installer in Installers)
            {
                Container.Inject(installer);
                installer.InstallBindings();
            }
            foreach (var installer in ScriptableObjectInstallers)
            {
                Container.Inject(installer);
                installer.InstallBindings();
            }
            Container.ResolveAll(typeof(IInitializable), null).ForEach(i => ((IInitializable)i).Initialize());
        }
    }
}
