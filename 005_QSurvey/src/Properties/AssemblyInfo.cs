using System.Runtime.CompilerServices;

// The tests reach the program's internal support classes (CGbParas, the dictionary reader, ...).
[assembly: InternalsVisibleTo("QSurvey.Tests")]
