// Makes the .resources files beside it (run with mono after mcs -r:System.Drawing):
//   mono MakeBlankIcons.exe DBService.DlgConfig.resources 17218   (and so on for each dialog and the
//   key its ComponentResourceManager asks for). The dialogs' art is not in the sources: a blank icon stands in.
using System; using System.Drawing; using System.IO; using System.Resources;
// Writes the .resources a dialog's ComponentResourceManager reads: each key given answers a blank
// (transparent) 16x16 icon.
class G{static void Main(string[] a){
  var ms=new MemoryStream(); var w=new BinaryWriter(ms);
  int size=40+16*16*4+16*4;
  w.Write((short)0); w.Write((short)1); w.Write((short)1);
  w.Write((byte)16); w.Write((byte)16); w.Write((byte)0); w.Write((byte)0); w.Write((short)1); w.Write((short)32); w.Write(size); w.Write(22);
  w.Write(40); w.Write(16); w.Write(32); w.Write((short)1); w.Write((short)32); w.Write(0); w.Write(16*16*4); w.Write(0); w.Write(0); w.Write(0); w.Write(0);
  w.Write(new byte[16*16*4]); var and=new byte[16*4]; for(int i=0;i<and.Length;i++) and[i]=0xFF; w.Write(and); w.Flush();
  ms.Position=0; var icon=new Icon(ms);
  using(var rw=new ResourceWriter(a[0])){ for(int i=1;i<a.Length;i++) rw.AddResource(a[i], icon); }
}}
