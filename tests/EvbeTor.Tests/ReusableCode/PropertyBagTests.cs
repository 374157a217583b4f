/*
 * A PropertyTreeNode copies the Hashtable it is built from, so later changes to the source don't
 * reach it. Get, set and remove ignore the case of names, and a node built without a table gives
 * null.
 */
using System.Collections;
using EvbeTor.ReusableCode.Forms;
using Xunit;

namespace EvbeTor.Tests.ReusableCode
{
	public class PropertyBagTests
	{
		[Fact]
		public void TreeNodePropertiesIgnoreCaseAndCopyTheirSource()
		{
			Hashtable source = new Hashtable();
			source["Element"] = "spell";
			PropertyTreeNode node = new PropertyTreeNode("Fireball", source);
			source["Element"] = "changed";
			node.SetProperty("ViewType", 3);

			Assert.Equal("spell", node.GetProperty("ELEMENT"));
			Assert.Equal(3, node.GetProperty("viewtype"));
			node.RemoveProperty("viewType");
			Assert.Null(node.GetProperty("ViewType"));
			node.RemoveAllProperties();
			Assert.Empty(node.Properties);
			Assert.Null(new PropertyTreeNode("empty").GetProperty("Element"));
		}
	}
}
