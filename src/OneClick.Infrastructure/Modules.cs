/*
 * Seven static classes, one per infrastructure namespace, extend Autofac's ContainerBuilder. Each
 * has an entry point for the normal run and, in all but Persistence, one for design time and one
 * for simulation. Every body is empty, so a call registers nothing and leaves the builder as it
 * was. The calls can run in any order and more than once.
 */
using Autofac;

// The ticket app's modules of which nothing on the way from the start to the submit page is
// resolved: the container calls their registrations, which have nothing to register yet.

namespace OneClick.Infrastructure.Common
{
    /// <summary>
    /// All seven classes share the name DependencyInjectionExtension. Calling their extension
    /// methods works with several of these namespaces imported, but naming the class itself then
    /// needs its namespace to be clear.
    /// </summary>
    public static class DependencyInjectionExtension
    {
        /// <summary>
        /// An extension method can be called on a null builder, and since this body never touches
        /// the builder, such a call returns without error.
        /// </summary>
        public static void AddInfrastructureCommon(this ContainerBuilder containerBuilder) { }
        public static void AddInfrastructureCommonForDesignTime(this ContainerBuilder containerBuilder) { }
        public static void AddInfrastructureCommonForSimulation(this ContainerBuilder containerBuilder) { }
    }
}

namespace OneClick.Infrastructure.FileSelection
{
    public static class DependencyInjectionExtension
    {
        public static void AddInfrastructureFileSelection(this ContainerBuilder containerBuilder) { }
        public static void AddInfrastructureFileSelectionForDesignTime(this ContainerBuilder containerBuilder) { }
        public static void AddInfrastructureFileSelectionForSimulation(this ContainerBuilder containerBuilder) { }
    }
}

namespace OneClick.Infrastructure.Persistence
{
    /// <summary>
    /// Persistence offers only the normal-run method, so a design-time or simulation setup has no
    /// Persistence method here to call.
    /// </summary>
    public static class DependencyInjectionExtension
    {
        public static void AddInfrastructurePersistence(this ContainerBuilder containerBuilder) { }
    }
}

namespace OneClick.Infrastructure.Screenshot
{
    public static class DependencyInjectionExtension
    {
        public static void AddInfrastructureScreenshot(this ContainerBuilder containerBuilder) { }
        public static void AddInfrastructureScreenshotForDesignTime(this ContainerBuilder containerBuilder) { }
        public static void AddInfrastructureScreenshotForSimulation(this ContainerBuilder containerBuilder) { }
    }
}

namespace OneClick.Infrastructure.ScreenshotMarking
{
    public static class DependencyInjectionExtension
    {
        public static void AddInfrastructureScreenshotMarking(this ContainerBuilder containerBuilder) { }
        public static void AddInfrastructureScreenshotMarkingForDesignTime(this ContainerBuilder containerBuilder) { }
        public static void AddInfrastructureScreenshotMarkingForSimulation(this ContainerBuilder containerBuilder) { }
    }
}

namespace OneClick.Infrastructure.VCTX
{
    public static class DependencyInjectionExtension
    {
        public static void AddInfrastructureVCTX(this ContainerBuilder containerBuilder) { }
        public static void AddInfrastructureVCTXForDesignTime(this ContainerBuilder containerBuilder) { }
        public static void AddInfrastructureVCTXForSimulation(this ContainerBuilder containerBuilder) { }
    }
}

namespace OneClick.Infrastructure.XDIAG
{
    public static class DependencyInjectionExtension
    {
        public static void AddInfrastructureXDIAG(this ContainerBuilder containerBuilder) { }
        public static void AddInfrastructureXDIAGForDesignTime(this ContainerBuilder containerBuilder) { }
        public static void AddInfrastructureXDIAGForSimulation(this ContainerBuilder containerBuilder) { }
    }
}
