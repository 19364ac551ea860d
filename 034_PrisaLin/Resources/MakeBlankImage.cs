// Makes PrisaLin.Resource1.resources beside it (run with mono after mcs -r:System.Drawing):
//   mono MakeBlankImage.exe PrisaLin.Resource1.resources 6944
// Resource1.PlaceholderImage asks for key "6944" (its hidden string answers its key); the art is
// not in the sources: a blank (transparent) 32x32 bitmap stands in.
using System.Drawing; using System.Resources;
class G{static void Main(string[] a){
  var bmp=new Bitmap(32,32);
  using(var rw=new ResourceWriter(a[0])){ for(int i=1;i<a.Length;i++) rw.AddResource(a[i], bmp); }
}}
