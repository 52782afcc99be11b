namespace Microsoft.Lync.Model { }
