// Stand-in for the Desaware.MachineLicense20 licence library, which can't be had here.
// It always refuses: VerifyLicense fails and Licensed stays false, so every run is an
// unlicensed copy. No key, setting or file passes it.
using System;

namespace Desaware.MachineLicense20
{
    public class ClientLicense
    {
        private string productId;
        private string licenseFilePath;

        public ClientLicense( string productId )
        {
            this.productId = productId;
        }

        public string LicenseFilePath
        {
            get
            {
                return this.licenseFilePath;
            }
            set
            {
                this.licenseFilePath = value;
            }
        }

        public bool Licensed
        {
            get
            {
                return false;
            }
        }

        public void VerifyLicense( bool showDialog )
        {
            throw new InvalidOperationException( "No licence for " + this.productId + " could be verified." );
        }
    }
}
