// Part of the stand-in of Visual Studio: one transparent proxy for each of the host's automation
// objects (EnvDTE.DTE, TextDocument, OutputWindow, ...). It answers just the members that the
// package calls, by name (get_X, set_X, methods); any other member throws NotSupportedException.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace VsHost
{
    public class ComObject : RealProxy, IRemotingTypeInfo
    {
        private readonly Type[] types;
        private readonly Dictionary<string, Func<object[], object>> members;

        private ComObject(Type[] types, Dictionary<string, Func<object[], object>> members) : base(types[0])
        {
            this.types = types;
            this.members = members;
        }

        /// <summary>A transparent proxy that casts to each of the types.</summary>
        public static object Create(Dictionary<string, Func<object[], object>> members, params Type[] types)
        {
            return new ComObject(types, members).GetTransparentProxy();
        }

        public string TypeName { get; set; }

        public bool CanCastTo(Type fromType, object o)
        {
            return types.Any(fromType.IsAssignableFrom);
        }

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            Func<object[], object> member;
            if (!members.TryGetValue(call.MethodName, out member))
                return new ReturnMessage(new NotSupportedException(call.MethodName), call);
            try
            {
                object result = member(call.Args);
                bool isVoid = ((System.Reflection.MethodInfo)call.MethodBase).ReturnType == typeof(void);
                return new ReturnMessage(isVoid ? null : result, null, 0, call.LogicalCallContext, call);
            }
            catch (Exception e)
            {
                return new ReturnMessage(e, call);
            }
        }
    }
}
