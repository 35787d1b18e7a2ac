/*
 * Contract shared by business units, product lines, products and labels: name, comment, a type
 * string, a parent link and child handling.
 */
namespace Galrano.Interfaces
{
	using System;
	using System.Collections;

    public interface IModelObject : ICloneable
    {
        string Name { get; set; }
        string Comment { get; set; }
        string GetModelType();
    	IModelObject GetParent();
        ArrayList GetAllObjects();
        ArrayList GetChildren();
        /// <summary>
        /// AddChildren takes no argument and returns an IModelObject instead of accepting one.
        /// </summary>
        IModelObject AddChildren();
        void RemoveChildren(IModelObject modelObj);
    }
}
