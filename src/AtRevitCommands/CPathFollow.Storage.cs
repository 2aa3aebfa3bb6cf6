using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace AtRevitCommands
{
	public partial class CPathFollow
	{
		/// <summary>
		/// What a simulation needs to run again, kept with its drawn group in the document (an extensible-storage
		/// entity): the path elements in the order picked, the direction, the vehicle and the settings used.
		/// </summary>
		internal class SimulationData
		{
			private static readonly Guid SchemaGuid = new Guid("6f0c2a8e-93d4-4b1f-a7e2-5c81d0b4e3f7");

			public IList<ElementId> Path;
			public bool Reverse;
			public string Vehicle;
			public string Library;
			public double SteeringLock;
			public double Articulation;

			private static Schema SimulationSchema()
			{
				return Schema.Lookup(SchemaGuid) ?? new Schema(SchemaGuid, "SweptPathSimulation", new[] { "Path", "Reverse", "Vehicle", "Library", "SteeringLock", "Articulation" });
			}

			/// <summary>Keeps the data on the group (in the transaction that draws it).</summary>
			public void Store(Element group)
			{
				Entity entity = new Entity(SimulationSchema());
				entity.Set("Path", Path);
				entity.Set("Reverse", Reverse);
				entity.Set("Vehicle", Vehicle);
				entity.Set("Library", Library);
				entity.Set("SteeringLock", SteeringLock);
				entity.Set("Articulation", Articulation);
				group.SetEntity(entity);
			}

			/// <summary>The data a simulation's group keeps; null for an element that is no simulation.</summary>
			public static SimulationData Read(Element group)
			{
				Entity entity = group.GetEntity(SimulationSchema());
				if (!entity.IsValid())
				{
					return null;
				}
				return new SimulationData
				{
					Path = entity.Get<IList<ElementId>>("Path"),
					Reverse = entity.Get<bool>("Reverse"),
					Vehicle = entity.Get<string>("Vehicle"),
					Library = entity.Get<string>("Library"),
					SteeringLock = entity.Get<double>("SteeringLock"),
					Articulation = entity.Get<double>("Articulation"),
				};
			}
		}
	}
}
