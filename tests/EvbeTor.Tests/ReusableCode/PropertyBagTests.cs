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

		[Fact]
		public void ListItemPropertiesIgnoreCaseAndCopyTheirSource()
		{
			Hashtable source = new Hashtable();
			source["Node"] = "armor";
			PropertyListViewItem item = new PropertyListViewItem(new[] { "Vest", "2" }, source);
			source["Node"] = "changed";
			item.SetProperty("Row", 1);

			Assert.Equal("armor", item.GetProperty("NODE"));
			Assert.Equal(1, item.GetProperty("row"));
			item.RemoveProperty("ROW");
			Assert.Null(item.GetProperty("Row"));
			item.RemoveAllProperties();
			Assert.Empty(item.Properties);
			Assert.Null(new PropertyListViewItem("empty").GetProperty("Node"));
		}
	}
}
