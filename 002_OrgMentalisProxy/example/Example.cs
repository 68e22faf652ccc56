#:project ../src/OrgMentalisProxy.csproj
using Org.Mentalis.Proxy;

// Pairs the image address given as the first argument with a new temp file.
var node = new TempImageNode ();
Console.WriteLine ("ImageURL: " + (node.ImageURL ?? "null") + ", TmpPath: " + (node.TmpPath ?? "null"));
node.ImageURL = args[0];
node.TmpPath = Path.GetTempFileName ();
Console.WriteLine ("ImageURL: " + node.ImageURL + ", TmpPath: " + node.TmpPath);
