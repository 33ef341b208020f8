/*
 * One shared instance whose GlobalInjector is where services are registered and where fields are
 * injected from.
 */
using FF.IOC.Injection;

namespace Assets.Src.SG.System {
    /// <summary>
    /// 游戏的全局上下文, 持有全局注入器
    /// </summary>
    public class SGContext {
        static readonly SGContext ins = new SGContext();

        public static SGContext Ins {
            get { return ins; }
        }

        public readonly Injector GlobalInjector = new Injector();
    }
}
