// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.DB.Element, extensible storage): the entities stored on an
// element, one per schema. Partial addition by s3ui; s3core owns Element.
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Autodesk.Revit.DB
{
	public partial class Element
	{
		internal readonly Dictionary<Guid, Entity> entities = new Dictionary<Guid, Entity>();

		/// <summary>Stores a copy of the entity under its schema, replacing what was stored before.</summary>
		public void SetEntity(Entity entity)
		{
			if (entity == null || !entity.IsValid()) throw new Autodesk.Revit.Exceptions.ArgumentException("The entity is not valid.");
			entities[entity.SchemaGUID] = entity.Copy();
		}

		/// <summary>A copy of the entity stored under the schema; an entity without schema when none is.</summary>
		internal Entity StoredEntity(Schema schema)
		{
			return schema != null && entities.TryGetValue(schema.GUID, out Entity entity) ? entity.Copy() : new Entity();
		}
	}
}
