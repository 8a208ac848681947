// Stand-in for MiniJSON: CarsSpecials names the namespace and calls nothing in it. A namespace needs a
// type to exist in an assembly, so it holds an empty one.
namespace MiniJSON {
    static class Json { }
}
