using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using WelviVio.Revit;

namespace WelviVio.HVAC
{
    /// <summary>
    /// Puts picked runs in the pairs a batch join works through (sortedPipes, two at a time): ordered
    /// by system, two neighbours of one system make a pair; a run with no partner of its system is
    /// passed over.
    /// </summary>
    public class GroupPipe<T> where T : MEPCurve
    {
        private readonly IList<T> pipes;

        public IList<HYPiping<T>> sortedPipes = new List<HYPiping<T>>();

        public GroupPipe(IList<T> pipes)
        {
            this.pipes = pipes;
        }

        public void Execute()
        {
            List<HYPiping<T>> pipings = pipes.Select(p => new HYPiping<T>(p)).OrderBy(p => p.GetSystemElementId().IntegerValue).ToList();
            sortedPipes = new List<HYPiping<T>>();
            int i = 0;
            while (i + 1 < pipings.Count)
            {
                if (pipings[i].GetSystemElementId() == pipings[i + 1].GetSystemElementId())
                {
                    sortedPipes.Add(pipings[i]);
                    sortedPipes.Add(pipings[i + 1]);
                    i += 2;
                }
                else
                {
                    i++;
                }
            }
        }
    }
}
