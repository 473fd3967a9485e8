using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("ElviNex.Tests")]
