/*
 * Console tool that reads a module path from its first argument, loads the assembly named by that
 * file into the current application domain, prints the working directory, then runs a numbered
 * menu forever. Each menu number maps through a dictionary to an action. Any exception an action
 * throws is written to standard error and the menu shows again. Typed input goes through
 * PromptRepeat, which retries on any parse failure, and PromptEnum, which also rejects numbers the
 * enum does not define.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace AssemblyTester
{
  class Program
  {
    /// <summary>
    /// The integer values 0 to 3 are the numbers typed at the prompt; a new member also needs an
    /// entry in RunMenu's dictionary, or the lookup throws inside the caught block.
    /// </summary>
    enum MenuSelection
    {
      Exit,
      PageRank,
      APIMethods,
      APIObjects,
    }

    static void ShowMenu()
    {
      foreach (MenuSelection s in Enum.GetValues(typeof(MenuSelection)).
          Cast<MenuSelection>().OrderBy(m => (int)m)) {
        Console.WriteLine( "{0}: {1}" , (int)s , s.ToString() );
      }
    }

    static string Prompt()
    {
      Console.Write( "> " );
      return Console.ReadLine().Trim();
    }

    internal static T PromptRepeat<T>( Func<string,T> func )
    {
      while ( true ) {
        string input = Prompt();
        try {
          // Any exception from func, such as int.Parse failing on "abc" or overflowing on
          // "99999999999", is swallowed and the prompt repeats.
          return func( input );
        } catch {
          Console.WriteLine( "Unexpected entry: {0}" , input );
        }
      }
    }

    internal static int PromptInt()
    {
      return PromptRepeat( e => int.Parse( e ) );
    }

    static int PromptEnum<E>() where E:struct
    {
      while ( true ) {
        int result = PromptInt();
        // With an int argument, IsDefined checks the numeric value, so "7" is refused while "2"
        // yields APIMethods.
        if ( Enum.IsDefined( typeof(E) , result ) ) {
          return result;
        }
        Console.WriteLine( "Invalid selection: {0}" , result );
      }
    }

    static void Usage()
    {
      Console.WriteLine( "AssemblyTester.exe <modulePath>" );
      Environment.Exit( 1 );
    }

    static void Main( string[] args )
    {
      if ( args.Length < 1 ) {
        // Usage exits with code 1, so args[0] is never read when no argument is given.
        Usage();
      }

      string modulePath = args[ 0 ];

      // Only the assembly identity is read from the file here; Load then looks the assembly up by
      // that name.
      var asmName = System.Reflection.AssemblyName.GetAssemblyName( modulePath );

      AppDomain.CurrentDomain.Load( asmName );
      Console.WriteLine( "Current directory: {0}" , System.IO.Directory.GetCurrentDirectory() );

      RunMenu();
    }

    private static void RunMenu()
    {
      var actions = new Dictionary<MenuSelection,Action>();
      actions[ MenuSelection.Exit ] = DoExit;
      actions[ MenuSelection.PageRank ] = com.evritro.SelectiveAPI.ConsoleAPITesting.TestPageRank;
      actions[ MenuSelection.APIMethods ] = com.evritro.SelectiveAPI.ConsoleAPITesting.TestAPIMethods;
      actions[ MenuSelection.APIObjects ] = com.evritro.SelectiveAPI.ConsoleAPITesting.TestAPIObjects;
      while ( true ) {
        Console.WriteLine();
        ShowMenu();
        MenuSelection selection = (MenuSelection)PromptEnum<MenuSelection>();
        try {
          // The Exit entry calls Environment.Exit(0), which is the only way out of this loop.
          actions[ selection ]();
        } catch ( Exception ex ) {
          Console.Error.WriteLine( "EXCEPTION THROWN:" );
          Console.Error.WriteLine( ex );
        }
      }
    }

    private static void DoExit() { Environment.Exit( 0 ); }
  }
}
