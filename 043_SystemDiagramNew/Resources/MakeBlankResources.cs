// Makes the .resources files beside it (run with mono after mcs -r:System.Drawing -r:System.Windows.Forms):
//   mono MakeBlankResources.exe SystemDiagramNew.SystemDiagramLegend.LegendManageForm.resources $this.Icon m_ImageList.ImageStream:2
//   (and so on for each form and the keys its ComponentResourceManager asks for; "key:n" is an image list of n
//   pictures, "key:bmp" a blank bitmap; other parts' blank art is made with it too). The forms' art is not in the sources: blank (transparent) 16x16 pictures stand in.
using System; using System.Drawing; using System.Drawing.Imaging; using System.IO; using System.Resources;
using System.Runtime.Serialization; using System.Windows.Forms;
// An image list as the forms' designers store it: an ImageListStreamer whose "Data" is the list in the
// common-controls stream format ("MSFt", then run-length pairs of an "IL" header and a bitmap of the pictures,
// four to a row). Written by hand, as Mono cannot serialize an ImageListStreamer itself.
[Serializable] class BlankImageList : ISerializable {
  byte[] data;
  public BlankImageList(int count){
    var raw=new MemoryStream(); var w=new BinaryWriter(raw);
    w.Write((byte)'I'); w.Write((byte)'L'); w.Write((ushort)0x101); w.Write((ushort)count); w.Write((ushort)count); w.Write((ushort)4);
    w.Write((ushort)16); w.Write((ushort)16); w.Write(0xFFFFFFFFu); w.Write((ushort)0x21); for(int i=0;i<4;i++) w.Write((short)-1);
    var bmp=new Bitmap(64,16*((count+3)/4)); var bs=new MemoryStream(); bmp.Save(bs, ImageFormat.Bmp); w.Write(bs.ToArray()); w.Flush();
    byte[] d=raw.ToArray(); var o=new MemoryStream(); o.Write(new byte[]{77,83,70,116},0,4);
    for(int i=0;i<d.Length;){ int k=1; while(i+k<d.Length && d[i+k]==d[i] && k<255) k++; o.WriteByte((byte)k); o.WriteByte(d[i]); i+=k; }
    data=o.ToArray();
  }
  public void GetObjectData(SerializationInfo info, StreamingContext context){ info.SetType(typeof(ImageListStreamer)); info.AddValue("Data", data); }
}
class G{static void Main(string[] a){
  var ms=new MemoryStream(); var w=new BinaryWriter(ms);
  int size=40+16*16*4+16*4;
  w.Write((short)0); w.Write((short)1); w.Write((short)1);
  w.Write((byte)16); w.Write((byte)16); w.Write((byte)0); w.Write((byte)0); w.Write((short)1); w.Write((short)32); w.Write(size); w.Write(22);
  w.Write(40); w.Write(16); w.Write(32); w.Write((short)1); w.Write((short)32); w.Write(0); w.Write(16*16*4); w.Write(0); w.Write(0); w.Write(0); w.Write(0);
  w.Write(new byte[16*16*4]); var and=new byte[16*4]; for(int i=0;i<and.Length;i++) and[i]=0xFF; w.Write(and); w.Flush();
  ms.Position=0; var icon=new Icon(ms);
  using(var rw=new ResourceWriter(a[0])){ for(int i=1;i<a.Length;i++){
    string[] p=a[i].Split(':');
    if(p.Length==1){ rw.AddResource(p[0], icon); continue; }
    if(p[1]=="bmp"){ rw.AddResource(p[0], new Bitmap(16,16)); continue; }
    var bytes=new MemoryStream(); new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(bytes, new BlankImageList(int.Parse(p[1])));
    rw.AddResourceData(p[0], typeof(ImageListStreamer).AssemblyQualifiedName, bytes.ToArray());
  } }
}}
