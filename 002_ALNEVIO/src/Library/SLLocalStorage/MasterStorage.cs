using System;
using ALNEVIO.JaldaVia.Framework.Infrastructure;
using ALNEVIO.JaldaVia.Framework.UI.Model;

namespace Library.SLLocalStorage
{
    public class MasterStorage
    {
        public MasterStorage(ILog log, IUnityContainer container, string masterFile, bool a, bool b)
        {
        }

        public void SaveAllFileData(IEnvironment environment)
        {
            throw new NotImplementedException();
        }
    }
}
