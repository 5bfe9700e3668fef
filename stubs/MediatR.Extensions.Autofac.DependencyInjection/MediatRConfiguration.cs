// Replacement for the package MediatR.Extensions.Autofac.DependencyInjection (not served here):
// registers MediatR and the request and notification handlers of the given assemblies in Autofac.
using System.Reflection;
using Autofac;
using Autofac.Builder;
using MediatR;

namespace MediatR.Extensions.Autofac.DependencyInjection
{
    public enum RegistrationScope
    {
        Transient,
        Scoped
    }

    public class MediatRConfiguration(Assembly[] handlersFromAssemblies, bool openGenericHandlerTypesRegistered, RegistrationScope registrationScope)
    {
        public Assembly[] HandlersFromAssemblies { get; } = handlersFromAssemblies;
        public bool OpenGenericHandlerTypesRegistered { get; } = openGenericHandlerTypesRegistered;
        public RegistrationScope RegistrationScope { get; } = registrationScope;
    }

    public static class ContainerBuilderExtensions
    {
        private static readonly Type[] HandlerTypes =
        [
            typeof(IRequestHandler<,>),
            typeof(IRequestHandler<>),
            typeof(INotificationHandler<>),
            typeof(IStreamRequestHandler<,>)
        ];

        /// <summary>
        /// The mediator gets its handlers from the lifetime scope it is resolved in.
        /// </summary>
        public static ContainerBuilder RegisterMediatR(this ContainerBuilder containerBuilder, MediatRConfiguration configuration)
        {
            containerBuilder.Register(context => new ScopeServiceProvider(context.Resolve<ILifetimeScope>())).As<IServiceProvider>().InstancePerLifetimeScope();
            containerBuilder.RegisterType<Mediator>().As<IMediator>().As<ISender>().As<IPublisher>().InstancePerLifetimeScope();
            foreach (var handlerType in HandlerTypes)
            {
                var registration = containerBuilder.RegisterAssemblyTypes(configuration.HandlersFromAssemblies)
                    .Where(type => !type.IsGenericTypeDefinition || configuration.OpenGenericHandlerTypesRegistered)
                    .AsClosedTypesOf(handlerType);
                Scope(registration, configuration.RegistrationScope);
            }

            return containerBuilder;
        }

        private static void Scope<TLimit, TActivatorData, TStyle>(IRegistrationBuilder<TLimit, TActivatorData, TStyle> registration, RegistrationScope scope)
        {
            if (scope == RegistrationScope.Scoped)
            {
                registration.InstancePerLifetimeScope();
            }
            else
            {
                registration.InstancePerDependency();
            }
        }

        private sealed class ScopeServiceProvider(ILifetimeScope scope) : IServiceProvider
        {
            public object? GetService(Type serviceType) => scope.ResolveOptional(serviceType);
        }
    }
}
