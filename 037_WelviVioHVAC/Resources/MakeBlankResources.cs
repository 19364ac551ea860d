// Makes the .resources files beside it (mcs -r:System.Drawing MakeBlankResources.cs; then, for instance):
//   mono MakeBlankResources.exe WelviVio.HVAC.LayRadiatorForms.resources '$this.Icon'
//   mono MakeBlankResources.exe WelviVio.HVAC.Properties.Resources.resources SystemLayOut:bmp UserLayOut:bmp ...
// A plain key is a blank (transparent) 16x16 icon, "key:bmp" a blank 16x16 bitmap: the forms' art is not in the sources.
using System; using System.Drawing; using System.IO; using System.Resources;
class G{static void Main(string[] a){
  var ms=new MemoryStream(); var w=new BinaryWriter(ms);
  int size=40+16*16*4+16*4;
  w.Write((short)0); w.Write((short)1); w.Write((short)1);
  w.Write((byte)16); w.Write((byte)16); w.Write((byte)0); w.Write((byte)0); w.Write((short)1); w.Write((short)32); w.Write(size); w.Write(22);
  w.Write(40); w.Write(16); w.Write(32); w.Write((short)1); w.Write((short)32); w.Write(0); w.Write(16*16*4); w.Write(0); w.Write(0); w.Write(0); w.Write(0);
  w.Write(new byte[16*16*4]); var and=new byte[16*4]; for(int i=0;i<and.Length;i++) and[i]=0xFF; w.Write(and); w.Flush();
  ms.Position=0; var icon=new Icon(ms);
  var bmp=new Bitmap(16,16);
  using(var rw=new ResourceWriter(a[0])){ for(int i=1;i<a.Length;i++){
    string[] p=a[i].Split(':');
    if(p.Length>1 && p[1]=="bmp") rw.AddResource(p[0], bmp); else rw.AddResource(p[0], icon);
  } }
}}
