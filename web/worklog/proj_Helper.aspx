<%@ Page Language="C#" MasterPageFile="worklog.master" Inherits="Worklog.worklog.Project_Helper" Title="项目帮助" %>
<%@ Register TagPrefix="uc" TagName="proj" Src="~/usercontrols/proj.ascx" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<uc:proj ID="proj1" runat="server" CurrentIndex="5" />
<h3>项目帮助</h3>
<ol>
    <li>主管在"我的项目"里新建项目,填写名称、描述、负责人、状态、可见、开始日期、工期、权重和排序。</li>
    <li>项目建好后,为它添加分类,再添加项目人员;只有项目人员才能在项目下写日志。</li>
    <li>项目的创建人、负责人和管理员可以编辑和删除项目,其他人只能查看。</li>
    <li>在"项目日志"里按项目、分类、日期和姓名查看项目人员写的日志。</li>
</ol>
</asp:Content>
