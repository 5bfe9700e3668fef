// Replacement for the package MediatR.Extensions.Autofac.DependencyInjection (not served here).
using System.Reflection;

namespace MediatR.Extensions.Autofac.DependencyInjection.Builder
{
    public class MediatRConfigurationBuilder
    {
        private readonly Assembly[] _handlersFromAssemblies;
        private bool _openGenericHandlerTypesRegistered;
        private RegistrationScope _registrationScope = RegistrationScope.Transient;

        private MediatRConfigurationBuilder(Assembly[] handlersFromAssemblies)
        {
            _handlersFromAssemblies = handlersFromAssemblies;
        }

        public static MediatRConfigurationBuilder Create(params Assembly[] handlersFromAssemblies) => new(handlersFromAssemblies);

        public MediatRConfigurationBuilder WithAllOpenGenericHandlerTypesRegistered()
        {
            _openGenericHandlerTypesRegistered = true;
            return this;
        }

        public MediatRConfigurationBuilder WithRegistrationScope(RegistrationScope registrationScope)
        {
            _registrationScope = registrationScope;
            return this;
        }

        public MediatRConfiguration Build() => new(_handlersFromAssemblies, _openGenericHandlerTypesRegistered, _registrationScope);
    }
}
