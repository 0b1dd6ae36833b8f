// A small module for tests/run to load into AssemblyTester.
namespace Sample
{
  public static class Calc
  {
    public static Point Origin = new Point( 0 , 0 );

    public static int Add( int a , int b ) { return a + b; }
  }

  public class Point
  {
    public Point( int x , int y ) { X = x; Y = y; }

    public int X { get; }
    public int Y { get; }
  }
}
