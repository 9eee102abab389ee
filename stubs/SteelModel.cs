// Stand-in for the steel (fabrication) model API (Autodesk.AdvanceSteel.* and
// Autodesk.SteelConnectionsDB.*): steel documents with their databases of objects, the current
// document, object look-up by id, and the attachment of a steel model to a host document, with the
// look-ups from steel objects to host subelements. It holds the objects and answers from them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.AdvanceSteel.CADLink.Database
{
    public class ObjectId
    {
        public ObjectId(string handle) { Handle = handle; }
        public string Handle { get; }
    }

    public class Database
    {
        public List<Autodesk.AdvanceSteel.CADAccess.FilerObject> Objects { get; } = new List<Autodesk.AdvanceSteel.CADAccess.FilerObject>();

        public ObjectId Add(Autodesk.AdvanceSteel.CADAccess.FilerObject filerObject)
        {
            Objects.Add(filerObject);
            return filerObject.ObjectId;
        }
    }
}

namespace Autodesk.AdvanceSteel.DocumentManagement
{
    public class Document
    {
        public Autodesk.AdvanceSteel.CADLink.Database.Database CurrentDatabase { get; set; }
    }

    public static class DocumentManager
    {
        public static Document CurrentDocument { get; private set; }

        public static void SetCurrentDocument(Document document) => CurrentDocument = document;
    }
}

namespace Autodesk.AdvanceSteel.CADAccess
{
    using Autodesk.AdvanceSteel.CADLink.Database;
    using Autodesk.AdvanceSteel.DocumentManagement;

    public enum FilerObjectType { Beam, Column, Plate, Bolt, Connection }

    /// <summary>A steel object: what it is, where it lies and its size, in mm.</summary>
    public class FilerObject
    {
        public FilerObject(FilerObjectType type, string handle, string uniqueId)
        {
            Type = type;
            ObjectId = new ObjectId(handle);
            UniqueId = uniqueId;
        }

        public FilerObjectType Type { get; }
        public ObjectId ObjectId { get; }
        public string UniqueId { get; }
        public string Name { get; set; }
        public string Material { get; set; }

        /// <summary>Joints and other objects that stand for no piece of steel are not physical.</summary>
        public bool IsPhysical => Type != FilerObjectType.Connection;

        /// <summary>The start point of the object's axis.</summary>
        public double[] Origin { get; set; } = { 0, 0, 0 };

        /// <summary>The unit direction along which the object runs.</summary>
        public double[] Direction { get; set; } = { 0, 0, 1 };

        /// <summary>The unit direction of the section's x axis.</summary>
        public double[] XDirection { get; set; } = { 1, 0, 0 };

        public double Length { get; set; }

        /// <summary>Section width (flange width of a rolled section, plate width, bolt diameter).</summary>
        public double Width { get; set; }

        /// <summary>Section depth of a rolled section, or plate thickness.</summary>
        public double Depth { get; set; }

        public double WebThickness { get; set; }
        public double FlangeThickness { get; set; }

        public string GetUniqueId() => UniqueId;
    }

    public static class DatabaseManager
    {
        public static FilerObject Open(ObjectId id) =>
            DocumentManager.CurrentDocument.CurrentDatabase.Objects.Single(o => o.ObjectId.Handle == id.Handle);
    }

    /// <summary>Write access to a steel document's objects for the time of its use.</summary>
    public class DocumentAccess : IDisposable
    {
        public DocumentAccess(Document document, bool lockDocument)
        {
            Document = document;
        }

        public Document Document { get; }
        public bool IsOpen { get; private set; } = true;

        public void Commit() => IsOpen = false;

        public void Dispose() => IsOpen = false;
    }
}

namespace Autodesk.SteelConnectionsDB
{
    using Autodesk.AdvanceSteel.CADLink.Database;

    public class SteelAttDocument
    {
        public Autodesk.AdvanceSteel.DocumentManagement.Document ASDoc { get; set; }
        public Database Db { get; set; }
    }

    public class SteelModelManager
    {
        private readonly Dictionary<Autodesk.Revit.DB.Document, SteelAttDocument> attachments = new Dictionary<Autodesk.Revit.DB.Document, SteelAttDocument>();

        public static SteelModelManager Instance { get; } = new SteelModelManager();

        public void Attach(Autodesk.Revit.DB.Document document, SteelAttDocument attachment) => attachments[document] = attachment;

        public SteelAttDocument GetAttachments(Autodesk.Revit.DB.Document document) =>
            attachments.TryGetValue(document, out var attachment) ? attachment : null;
    }

    /// <summary>A read-only transaction on the host document's fabrication data.</summary>
    public class FabricationReadOnlyTransaction : IDisposable
    {
        public FabricationReadOnlyTransaction(Autodesk.Revit.DB.Document document) { Document = document; }
        public Autodesk.Revit.DB.Document Document { get; }
        public bool IsOpen { get; private set; } = true;
        public void Dispose() => IsOpen = false;
    }
}

namespace Autodesk.SteelConnectionsDB.Utils
{
    using Autodesk.Revit.DB;

    public static class SteelModelUtilities
    {
        public static ElementId GetParentForSubelement(Document document, string uniqueId) =>
            document.Subelements.FirstOrDefault(s => s.SteelUniqueId == uniqueId)?.ParentId ?? ElementId.InvalidElementId;

        public static Subelement GetRvtSubelementFromASObjHandle(Document document, string handle) =>
            document.Subelements.FirstOrDefault(s => s.SteelHandle == handle);
    }
}
