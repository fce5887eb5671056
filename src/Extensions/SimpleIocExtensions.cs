/*
 * Registers types in the MvvmLight container only when the requested type has no registration yet,
 * so running a setup routine twice keeps the first registration.
 */
using GalaSoft.MvvmLight.Ioc;
using System;

namespace PRIRIREX.Remote.Extensions
{
    public static class SimpleIocExtensions
    {
        public static void RegisterOnce<TInterface, TClass>(this SimpleIoc container) where TInterface : class where TClass : class, TInterface
        {
            if (!container.IsRegistered<TInterface>())
            {
                container.Register<TInterface, TClass>();
            }
        }

        public static void RegisterOnce<TClass>(this SimpleIoc container, Func<TClass> factory) where TClass : class
        {
            if (!container.IsRegistered<TClass>())
            {
                // The given factory is wrapped in a new delegate, which the container calls when
                // it creates the instance.
                container.Register(() => factory());
            }
        }

        public static void RegisterOnce<TClass>(this SimpleIoc container) where TClass : class
        {
            if (!container.IsRegistered<TClass>())
            {
                container.Register<TClass>();
            }
        }
    }
}
