/*
 * Manages the plugin's lifecycle with the host. The constructor sets up Serilog, initializes the
 * plugin context and view session, then starts SailPlayPlugin.Plugin and passes it the shared
 * subscriptions stack. Dispose undoes this: it stops the plugin, disposes whatever the stack
 * holds, shuts down the view session and flushes the logger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Awesome.Iiko.ViewSession;
using Plugin.Extensions;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Sentry;
using Serilog;

namespace Plugin
{
    [PluginLicenseModuleId(Consts.PluginLicenseModuleId)]
    public sealed class EntryPoint : IFrontPlugin
    {
        /// <summary>
        /// A stack, so Dispose releases entries in reverse order of their push, most recent first.
        /// </summary>
        readonly Stack< IDisposable > subscriptions;

        public EntryPoint()
        {
            subscriptions = new Stack< IDisposable >();

            // Setup exceptions are caught and written to the host log, so a failed start leaves
            // the plugin partly initialized instead of failing construction.
            try
            {
                // The logger is configured first, so the Serilog calls in later steps already
                // reach every sink.
                InitializeComponents();
                ViewSession.Initialize();
                SailPlayPlugin.Plugin.Run( subscriptions, Consts.ProjectName, Consts.ReleaseType, Consts.ReleaseVersion );
                // Logged at Warning because the Sentry sink's MinimumEventLevel is Warning, so
                // startup becomes a Sentry event; IikoSink writes it as Warn.
                Log.Warning( "Start project:{ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}", 
                    Consts.ProjectName, Consts.ReleaseVersion, Consts.ReleaseType );
            }
            catch( Exception e )
            {
                PluginContext.Log.Error( e.Message, e );
            }
        }

        private void InitializeComponents()
        {
            InitializeLogger();
            SailPlayPlugin.PluginContext.Initialize();
        }

        private static void InitializeLogger()
        {
            // Each event is enriched with the release properties and written to three sinks: the
            // HTTP endpoint, Sentry and the host log through IikoSink.
            Log.Logger = new LoggerConfiguration()
                .Enrich.WithProperty( "ProjectName", Consts.ProjectName )
                .Enrich.WithProperty( "SourceName", Consts.SourceName )
                .Enrich.WithProperty( "ReleaseVersion", Consts.ReleaseVersion )
                .Enrich.WithProperty( "ReleaseType", Consts.ReleaseType )
                .WriteTo.Http( Consts.ElkUrl )
                .WriteTo.Sentry( item =>
                {
                    item.Dsn = Consts.SentryDsn;
                    item.SendDefaultPii = true;
                    item.StackTraceMode = StackTraceMode.Enhanced;
                    item.MaxBreadcrumbs = 100;
                    item.Environment = Consts.ReleaseType;
                    item.Release = Consts.ReleaseVersion;
                    // Information and above are kept as breadcrumbs, but only Warning and above
                    // are sent as Sentry events.
                    item.MinimumBreadcrumbLevel = Serilog.Events.LogEventLevel.Information;
                    item.MinimumEventLevel = Serilog.Events.LogEventLevel.Warning;

                    item.DefaultTags.Add( "ProjectName", Consts.ProjectName );
                    item.DefaultTags.Add( "SourceName", Consts.SourceName );

                    item.DefaultTags.Add( "ReleaseVersion", Consts.ReleaseVersion );
                    item.DefaultTags.Add( "ReleaseType", Consts.ReleaseType );

                    AddIikoTags( item );
                })
                .WriteTo.IikoSink().CreateLogger();
        }

        /// <summary>
        /// Adds terminal and restaurant identifiers from the host API as default tags on the Sentry
        /// options.
        /// </summary>
        private static void AddIikoTags( Sentry.Serilog.SentrySerilogOptions item )
        {
            var host = PluginContext.Operations.GetHostTerminal();
            item.DefaultTags.Add( "TerminalId", host.Id.ToString() );
            item.DefaultTags.Add( "TerminalName", host.Name );

            var restaurant = PluginContext.Operations.GetHostRestaurant();
            item.DefaultTags.Add( "RestaurantName", restaurant.Name );
            item.DefaultTags.Add( "DepartmentCode", restaurant.DepartmentCode );
        }

        /// <summary>
        /// Teardown runs in reverse order of setup, and each stage has its own try so that one
        /// failure does not skip the rest.
        /// </summary>
        public void Dispose()
        {
            try
            {
                SailPlayPlugin.Plugin.Stop();
            }
            catch( InvalidComObjectException )
            {
            }
            catch( Exception e )
            {
                PluginContext.Log.Error( e.Message, e );
            }

            // Pops until the stack is empty; the per-item try keeps one failing Dispose from
            // leaving later subscriptions undisposed.
            while( subscriptions.Any() )
            {
                try
                {
                    subscriptions.Pop().Dispose();
                }
                catch( InvalidComObjectException )
                {
                }
                catch( Exception e )
                {
                    PluginContext.Log.Error( e.Message, e );
                }
            }

            try
            {
                ViewSession.Shutdown();
            }
            catch( Exception e )
            {
                PluginContext.Log.Error( e.Message, e );
            }

            // Flushes buffered Serilog events; the final message then goes straight to the host
            // log instead of through Serilog.
            Log.CloseAndFlush();
            PluginContext.Log.Info( "Plugin stopped." );
        }
    }
}
