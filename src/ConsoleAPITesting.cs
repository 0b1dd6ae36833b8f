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
      return items[ Program.PromptInt() ];
    }

    static object[] PromptArgs( MethodBase m )
    {
      return m.GetParameters().Select( p => {
        Console.WriteLine( "{0} {1}" , p.ParameterType.Name , p.Name );
        return Program.PromptRepeat( s => Convert.ChangeType( s , p.ParameterType , CultureInfo.InvariantCulture ) );
      } ).ToArray();
    }

    public static void TestAPIMethods()
    {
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
  }
}
