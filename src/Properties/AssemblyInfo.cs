using System.Runtime.CompilerServices;

// The classes stay internal: the tests and the example reach them from here.
[assembly: InternalsVisibleTo("Tests")]
[assembly: InternalsVisibleTo("Example")]
