// Stand-in for iikoFront's plugin API (Resto.Front.Api): the host's types that the plugin uses.
using System;

namespace Resto.Front.Api
{
    public interface IFrontPlugin : IDisposable
    {
    }

    public static class PluginContext
    {
        public static ILog Log { get; set; }

        public static IOperationService Operations { get; set; }
    }

    public interface ILog
    {
        void Info( string message );

        void Warn( string message );

        void Error( string message );

        void Error( string message, Exception exception );
    }

    public interface IOperationService
    {
        Terminal GetHostTerminal();

        Restaurant GetHostRestaurant();
    }

    public class Terminal
    {
        public Guid Id { get; set; }

        public string Name { get; set; }
    }

    public class Restaurant
    {
        public string Name { get; set; }

        public string DepartmentCode { get; set; }
    }
}

namespace Resto.Front.Api.Attributes
{
    [AttributeUsage( AttributeTargets.Class )]
    public sealed class PluginLicenseModuleIdAttribute : Attribute
    {
        public PluginLicenseModuleIdAttribute( int moduleId )
        {
        }
    }
}
