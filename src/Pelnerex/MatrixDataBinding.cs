/*
 * Binds an observer's property to one attribute of one cell in a MatrixDataSource, chosen by row
 * and column names and the attribute name held by the base class. The two constructors differ only
 * in whether begin and end update event names are passed to the base.
 */
using System;
using Dratavia.BRABEVIO.Data;

namespace Dratavia.BRABEVIO.Pelnerex
{
  public class MatrixDataBinding : DataBinding
  {
    private MatrixDataSource matrixDataSource;
    private string rowName,colName;

    public MatrixDataBinding(object observer,string propertyName, string propertyUpdateEventName,
		     string showMultiValuesPropertyName,MatrixDataSource matrixDataSource,BindingCollection bindingCollection,string rowName, string colName, string attributeName) : 
		    base(observer,propertyName,propertyUpdateEventName, showMultiValuesPropertyName,bindingCollection,attributeName)
		{
		  this.rowName=rowName;
		  this.colName=colName;
		  this.matrixDataSource=matrixDataSource;
		}

    public MatrixDataBinding(object observer,string propertyName, string propertyUpdateEventName,
		     string propertyBeginUpdateEventName, string propertyEndUpdateEventName,
		     string showMultiValuesPropertyName,MatrixDataSource matrixDataSource,BindingCollection bindingCollection,string rowName, string colName, string attributeName) :
		    base(observer,propertyName,propertyUpdateEventName, propertyBeginUpdateEventName,propertyEndUpdateEventName, showMultiValuesPropertyName,bindingCollection,attributeName)
		{
		  this.rowName=rowName;
		  this.colName=colName;
		  this.matrixDataSource=matrixDataSource;
		}
    
    public string RowName { get { return rowName; } }
    public string ColumnName { get { return colName; } }
    /// <summary>
    /// Resolved on every read through the data source's row-column indexer and that cell's
    /// attribute store, so the attribute is not cached here.
    /// </summary>
    public override IAttribute Attribute { get { return matrixDataSource[rowName,colName].AttributeStore[AttributeName]; } }
    public MatrixDataSource DataSource { get { return matrixDataSource; } }
  }
}
