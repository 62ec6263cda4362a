namespace calravia.common.GeneralParameters.Model
{
    /// <summary>
    /// An image declared in the model file: its id, and the folder and file name it is loaded
    /// from, relative to the application's startup path.
    /// </summary>
    class PGImage
    {
        private string id = "";
        private string path = "";
        private string name = "";

        public string Id
        {
            get { return id; }
        }

        public string Path
        {
            get { return path; }
        }

        public string Name
        {
            get { return name; }
        }

        public PGImage(string id, string path, string name)
        {
            this.id = id;
            this.path = path;
            this.name = name;
        }
    }
}
