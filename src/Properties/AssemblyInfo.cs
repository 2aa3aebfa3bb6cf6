using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("AtRevit.Tests")]
