/*
 * The test class acts as the host. xUnit builds a new instance for each test, and its constructor
 * registers that instance as PluginContext's log and operations, so every ILog call the plugin
 * makes lands in lines as a level, message and exception tuple. Tests either load and unload an
 * EntryPoint, or write one event through the IikoSink extension, and then check which ILog method
 * got what. Setting restaurantError makes GetHostRestaurant throw, to check that a failing load is
 * logged rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Plugin.Extensions;
using Resto.Front.Api;
using Serilog;
using Serilog.Events;
using Xunit;

namespace Plugin.Tests
{
    public class EntryPointTests : ILog, IOperationService
    {
        readonly List< (string Level, string Message, Exception Exception) > lines = new();
        Exception restaurantError;

        public EntryPointTests()
        {
            PluginContext.Log = this;
            PluginContext.Operations = this;
        }

        [Fact]
        public void LoadAndUnloadLogStartAndStop()
        {
            new EntryPoint().Dispose();

            Assert.Contains( ( "Warn", "Start project:\"iiko-sailplay\", version:\"7.4.14\", env:\"dev\"", (Exception)null ), lines );
            Assert.Contains( ( "Info", "SailPlay subscription released.", (Exception)null ), lines );
            // Last() checks that nothing, including the subscription release, is logged after the
            // stop message.
            Assert.Equal( ( "Info", "Plugin stopped.", (Exception)null ), lines.Last() );
        }

        [Fact]
        public void FailedLoadIsReportedNotThrown()
        {
            restaurantError = new InvalidOperationException( "No restaurant" );

            using( new EntryPoint() )
                Assert.Contains( ( "Error", "No restaurant", restaurantError ), lines );
        }

        [Theory]
        [InlineData( LogEventLevel.Error, true, "Error" )]
        [InlineData( LogEventLevel.Error, false, "Error" )]
        [InlineData( LogEventLevel.Information, false, "Info" )]
        [InlineData( LogEventLevel.Warning, false, "Warn" )]
        public void IikoSinkMapsLevels( LogEventLevel level, bool withException, string expected )
        {
            var exception = withException ? new Exception( "boom" ) : null;

            new LoggerConfiguration().WriteTo.IikoSink().CreateLogger().Write( level, exception, "Order {Number}", 7 );

            // Single() also requires that the sink wrote exactly one line; "Order 7" is the
            // template rendered with 7 as Number.
            Assert.Equal( ( expected, "Order 7", exception ), lines.Single() );
        }

        void ILog.Info( string message ) => lines.Add( ( "Info", message, null ) );

        void ILog.Warn( string message ) => lines.Add( ( "Warn", message, null ) );

        void ILog.Error( string message ) => lines.Add( ( "Error", message, null ) );

        void ILog.Error( string message, Exception exception ) => lines.Add( ( "Error", message, exception ) );

        Terminal IOperationService.GetHostTerminal() => new Terminal { Name = "Bar 1" };

        Restaurant IOperationService.GetHostRestaurant() =>
            restaurantError == null ? new Restaurant { Name = "Cafe Nord", DepartmentCode = "D-17" } : throw restaurantError;
    }
}
