/*
 * Field attribute that names a transformer type and instantiates it, exposing the instance through
 * UseTransformer so the binder can install it on packers.
 */
using System;


namespace ZalreNor.ObjectPersistentSuit
{
    /// <summary>
    /// ObjectSerializeAttribute用于指定对象对应于的序列化包装对象类型和执行元素封包解包的辅助对象
    /// </summary>
    [global::System.AttributeUsage(global::System.AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public sealed class ObjectSerializeAttribute : global::System.Attribute
    {
        public ObjectSerializeAttribute() : base() { }
        ITransformerTag _Transformer = null;
        public ITransformerTag UseTransformer
        {
            get
            {
                return _Transformer;
            }
            private set
            {
                _Transformer = value;
            }
        }

        Type _packerType = null;
        public Type ThisType
        {
            get
            {
                return _packerType;
            }
            // Creates the transformer with the type's parameterless constructor; a type that is
            // not an ITransformerTag yields null, and a failed creation leaves the previous
            // transformer in place.
            set
            {
                _packerType = value;
                try
                {
                    _Transformer = global::System.Activator.CreateInstance(_packerType) as ITransformerTag;
                }
                catch (global::System.Exception)
                {
                }
            }
        }
    }
}
