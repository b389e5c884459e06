// Does iikoFront's part: the host log, terminal and restaurant, then load and unload.
using System;
using Resto.Front.Api;

PluginContext.Log = new HostLog();
PluginContext.Operations = new HostOperations( args );

var plugin = new Plugin.EntryPoint();
plugin.Dispose();

sealed class HostLog : ILog
{
    public void Info( string message ) => Console.WriteLine( $"INFO  {message}" );

    public void Warn( string message ) => Console.WriteLine( $"WARN  {message}" );

    public void Error( string message ) => Console.WriteLine( $"ERROR {message}" );

    public void Error( string message, Exception exception ) => Console.WriteLine( $"ERROR {message} ({exception.GetType().Name})" );
}

sealed class HostOperations( string[] args ) : IOperationService
{
    /// <summary>
    /// The terminal is built once, when the host object is made, so every GetHostTerminal call
    /// returns the same object and Id. A run without arguments fails here with an
    /// IndexOutOfRangeException.
    /// </summary>
    readonly Terminal terminal = new Terminal { Id = Guid.NewGuid(), Name = args[ 0 ] };

    public Terminal GetHostTerminal() => terminal;

    /// <summary>
    /// Unlike the terminal, a new Restaurant is built on each call from the second and third
    /// arguments, so a missing one fails only when the restaurant is asked for.
    /// </summary>
    public Restaurant GetHostRestaurant() => new Restaurant { Name = args[ 1 ], DepartmentCode = args[ 2 ] };
}
