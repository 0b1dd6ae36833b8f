/*
 * Lets a user pick a public member of the loaded API from a numbered console menu and run it with
 * typed arguments, or ranks API types by how they reference each other. Every mode starts from
 * APITypes, which is read again on each call, and Choose plus PromptArgs turn console input into a
 * member and its arguments before reflection invokes it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using AssemblyTester;

namespace com.evritro.SelectiveAPI
{
  static class ConsoleAPITesting
  {
    // The loaded module's public types: the framework's own and AssemblyTester are left out.
    static Type[] APITypes()
    {
      return AppDomain.CurrentDomain.GetAssemblies().
          Where( a => !a.GlobalAssemblyCache && a != typeof(object).Assembly && a != typeof(Program).Assembly ).
          SelectMany( a => a.GetExportedTypes() ).OrderBy( t => t.FullName ).ToArray();
    }

    static T Choose<T>( IList<T> items , Func<T,string> name )
    {
      for ( int i = 0 ; i < items.Count ; i++ ) {
        Console.WriteLine( "{0}: {1}" , i , name( items[ i ] ) );
      }
      // The typed number indexes the list directly, so with an empty list every choice is out of
      // range.
      return items[ Program.PromptInt() ];
    }

    static object[] PromptArgs( MethodBase m )
    {
      return m.GetParameters().Select( p => {
        Console.WriteLine( "{0} {1}" , p.ParameterType.Name , p.Name );
        // Conversion uses the invariant culture, so "1.5" reads as one and a half whatever the
        // machine's locale.
        return Program.PromptRepeat( s => Convert.ChangeType( s , p.ParameterType , CultureInfo.InvariantCulture ) );
      } ).ToArray();
    }

    public static void TestAPIMethods()
    {
      // IsSpecialName drops property accessors and operator methods, and Invoke gets a null target
      // because only static methods are listed.
      var m = Choose( APITypes().SelectMany( t => t.GetMethods( BindingFlags.Public | BindingFlags.Static ) ).
          Where( x => !x.IsSpecialName ).ToList() , x => x.DeclaringType.FullName + "." + x.Name );
      Console.WriteLine( "Result: {0}" , m.Invoke( null , PromptArgs( m ) ) );
    }

    public static void TestAPIObjects()
    {
      var c = Choose( APITypes().Where( t => t.IsClass && !t.IsAbstract ).SelectMany( t => t.GetConstructors() ).ToList() ,
          x => x.DeclaringType.FullName + "(" + string.Join( ", " , x.GetParameters().Select( p => p.ParameterType.Name ) ) + ")" );
      object o = c.Invoke( PromptArgs( c ) );
      foreach ( var p in o.GetType().GetProperties() ) {
        Console.WriteLine( "{0} = {1}" , p.Name , p.GetValue( o ) );
      }
    }

    public static void TestPageRank()
    {
      var types = APITypes();
      int n = types.Length;
      // Each type links once to every other API type that its public members name (property
      // types through their accessors).
      var links = types.Select( t => t.GetFields().Select( f => f.FieldType ).
          Concat( t.GetMethods().Select( m => m.ReturnType ) ).
          Concat( t.GetMethods().Concat<MethodBase>( t.GetConstructors() ).SelectMany( m => m.GetParameters() ).Select( p => p.ParameterType ) ).
          Distinct().Where( u => u != t && types.Contains( u ) ).ToArray() ).ToArray();
      // Ranks start equal and keep summing to 1, since each round hands out 0.15 evenly plus the
      // whole 0.85 share of every type.
      var rank = types.Select( t => 1.0 / n ).ToArray();
      for ( int round = 0 ; round < 50 ; round++ ) {
        var next = types.Select( t => 0.15 / n ).ToArray();
        // With A linking to B and B linking nowhere, starting from 0.5 each, one round gives B
        // 0.075 + 0.425 + 0.2125 = 0.7125 and A 0.075 + 0.2125 = 0.2875.
        for ( int i = 0 ; i < n ; i++ ) {
          // A type with no links shares its rank among all types.
          var to = links[ i ].Length > 0 ? links[ i ] : types;
          foreach ( var u in to ) {
            next[ Array.IndexOf( types , u ) ] += 0.85 * rank[ i ] / to.Length;
          }
        }
        rank = next;
      }
      // Highest rank prints first, to four decimals, and with no API types nothing prints.
      foreach ( int i in Enumerable.Range( 0 , n ).OrderByDescending( i => rank[ i ] ) ) {
        Console.WriteLine( "{0:F4} {1}" , rank[ i ] , types[ i ].FullName );
      }
    }
  }
}
