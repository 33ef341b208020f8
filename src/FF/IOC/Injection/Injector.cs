/*
 * Maps services by their concrete type and fills fields marked with InjectAttribute from that map.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace FF.IOC.Injection {
    /// <summary>
    /// 标记需要注入的字段; required 为 false 时, 没有注册的服务则保持 null
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class InjectAttribute : Attribute {
        public readonly bool required;

        public InjectAttribute(bool required = true) {
            this.required = required;
        }
    }

    /// <summary>
    /// 按类型注册服务, 并填充对象上标记了 Inject 的字段
    /// </summary>
    public class Injector {
        readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public void Register(object service) {
            // Keyed by the runtime type, so a service is found only by its exact class, not by a
            // base class or interface; registering another object of the same class replaces the
            // first.
            services[service.GetType()] = service;
        }

        public T Get<T>() {
            object service;
            return services.TryGetValue(typeof(T), out service) ? (T)service : default(T);
        }

        public void InjectMember<T>(T obj) {
            // Fields come from the static type T, not from the runtime type of obj, and include
            // non-public ones.
            foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
                InjectAttribute inject = field.GetCustomAttribute<InjectAttribute>();
                if (inject == null) {
                    continue;
                }
                object service;
                if (services.TryGetValue(field.FieldType, out service)) {
                    field.SetValue(obj, service);
                } else if (inject.required) {
                    // A missing required service stops the loop; fields filled before it keep
                    // their values, and later fields stay unset.
                    throw new InvalidOperationException("没有注册的服务: " + field.FieldType.Name);
                }
            }
        }
    }
}
